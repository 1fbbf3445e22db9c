/*
 * Drives a story game from Play.NewTribe to its endings and the screens around them. Resume edits
 * the saved game's year and ordeal, and Fire raises an event by name. Rows, buttons and labels are
 * found by child position and by child names such as Text1 or Button3. Expected texts come from
 * ConfManager's tables, except the tribe name Elk. Network-bound steps poll in real time through
 * Until. Opened links are read from the console through Printed, which swaps Console.Out only for
 * one call.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using StandIn;
using TribeMaster.Conf;
using TribeMaster.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The endings and around them: ordeals, the century flood, the ending screen, slots, legends, guides, links, redeem.
public class EndingTests
{
    static ConfManager Conf => ConfManager.Instance;

    static StageManager Begin(bool culture)
    {
        return Play.NewTribe(6, culture);
    }

    // The saved game resumed in a later year holding the given ordeal (-1: none yet), its kind met as when it was drawn.
    static void Resume(int year, int ordeal)
    {
        // The save is read as JSON text, decoded into nested Hashtables, edited in place and
        // passed to ChangeView as the table the stage loads from; nothing is saved back here.
        var table = (Hashtable)MiniJson.jsonDecode(GameControl.Instance.DataManager.LoadGame());
        table["year"] = year;
        var saved = (Hashtable)((Hashtable)table["tribe"])["ordeal"];
        saved["id"] = ordeal;
        // Only a positive id adds a kind, so -1 resumes with no kind added to those already saved.
        if (ordeal > 0)
            ((ArrayList)saved["kinds"]).Add(Conf.OrdealItem2s[ordeal].kind);
        GameControl.Instance.ChangeView(GameView.Stage, table);
    }

    static void Fire(StageManager stage, string name)
    {
        // The event carries no arguments. Work hands it to its handler, and three frames let its
        // popup come up before the caller presses a row.
        var e = stage.EventManager.AllocEvent();
        e._name = name;
        stage.EventManager.AppendEvent(e);
        stage.EventManager.Work();
        Engine.Step(3);
    }

    static Transform Row(ListControl list, int row) => list.transform.GetChild(row);

    /// <summary>
    /// Only active rows are counted, so children that are kept but hidden are left out.
    /// </summary>
    static int Shown(ListControl list) => Enumerable.Range(0, list.transform.childCount).Count(i => Row(list, i).gameObject.activeSelf);

    static void Click(Transform t) => t.GetComponent<Button>().onClick.Invoke();

    // A request on the network: frames run in real time until it has answered, at the latest at its 30 s timeout.
    static void Until(Func<bool> done)
    {
        // 3200 rounds of one frame plus a 10 ms sleep take at least 32 s, just over the 30 s
        // timeout; the loop ends early once done() holds.
        for (int i = 0; i < 3200 && !done(); i++, Thread.Sleep(10))
            Engine.Step();
    }

    static string Printed(Action act)
    {
        // Console.Out is replaced by a StringWriter only while act runs and is put back in
        // finally, so a throwing act still restores it; the method returns all the text act
        // printed.
        TextWriter console = System.Console.Out, output = new StringWriter();
        System.Console.SetOut(output);
        try { act(); } finally { System.Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// The ShowInfos format gets the skill's field name as {0} and the skill's own name as {1}.
    /// </summary>
    static string Skill(int id, string format) => string.Format(Conf.ShowInfos[format], Conf.FieldItems[Conf.FieldTech1s[id].field].name, Conf.FieldTech1s[id].name);

    [Fact]
    public void TheWarnedOrdealNamesItsNeededAndHelpfulSkills()
    {
        StageManager stage = Begin(true);
        Resume(16, -1);
        OrdealItem warned = stage.TribeInfo.OrdealInfo.GetWarnOrdeal();
        // The expected text is the ordeal's desc, then one line per needed skill, then one line
        // per helpful skill, in table order.
        string expected = warned.desc + string.Concat(warned.musts.Select(id => "\n" + Skill(id, "OrdealMust")))
            + string.Concat(warned.advices.Select(id => "\n" + Skill(id, "OrdealAdvice")));
        Assert.Equal(warned.name, stage.NoticeControl.TitleText.text);
        Assert.Equal(expected, stage.NoticeControl.ContentText.text);

        // When the warning is reopened from the action panel after its notice is closed, the same
        // text must come back.
        stage.NoticeControl.OnOKClick();
        stage.ActionControl.OnOrdealClick();
        Assert.Equal(expected, stage.NoticeControl.ContentText.text);
    }

    [Fact]
    public void TheFloodWithoutItsSkillEndsTheCultureGame()
    {
        StageManager stage = Begin(true);
        // Year 17 with ordeal 4, the flood, opens on its start_desc, and the tribe does not yet
        // know its first needed skill.
        Resume(17, 4);
        OrdealItem flood = Conf.OrdealItem2s[4];
        Assert.Equal(flood.start_desc, stage.NoticeControl.ContentText.text);
        stage.NoticeControl.OnOKClick();
        Assert.False(stage.TribeInfo.TechInfo.IsExist(flood.musts[0]));

        Fire(stage, "OrdealFlood");
        // The first row of the flood popup settles the ordeal; without the skill, the finish panel
        // shows fail_desc.
        Click(Row(stage.PopupControl.ListControl, 0));
        Assert.Equal(flood.fail_desc, stage.FinishControl.ContentText.text);
        stage.FinishControl.OnFinishClick();

        EndingManager ending = EndingManager.Instance;
        Assert.Equal(Conf.EndingItems[(int)EndingType.Flood].desc, ending.DescText.text);
        // The flood ending is expected to hide BtnPanel1 and show BtnPanel2.
        Assert.False(ending.BtnPanel1.activeSelf);
        Assert.True(ending.BtnPanel2.activeSelf);
    }

    // A survived flood is followed, in the next window, by the kind not yet met: the strangers.
    [Fact]
    public void ATribeThatSurvivesTheFloodMeetsTheStrangersLater()
    {
        StageManager stage = Begin(true);
        Resume(17, 4);
        OrdealItem flood = Conf.OrdealItem2s[4];
        stage.NoticeControl.OnOKClick();
        // Every needed skill is learned by study before the flood is fired, so the first row leads
        // to sucs_desc in a notice instead of the finish panel.
        foreach (int id in flood.musts)
            stage.TribeInfo.TechInfo.AddTech(id, Conf.FieldTech1s[id].field, SourceType.Study);
        Fire(stage, "OrdealFlood");
        Click(Row(stage.PopupControl.ListControl, 0));
        Assert.Equal(flood.sucs_desc, stage.NoticeControl.ContentText.text);
        stage.NoticeControl.OnOKClick();
        // SaveData writes the survived state, which the next Resume decodes; Resume(19, 4) adds
        // the flood's kind to the met kinds again.
        stage.SaveData();

        Resume(19, 4);
        OrdealItem next = stage.TribeInfo.OrdealInfo.GetWarnOrdeal();
        Assert.Equal((int)EndingType.Alien, next.ending_type);
        Assert.Equal(next.name, stage.NoticeControl.TitleText.text);
    }

    // The strangers are beaten (the tribe's power set above theirs) only with the needed skill known too.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheStrangersAreBeatenOnlyWithTheirSkill(bool skill)
    {
        StageManager stage = Begin(true);
        Resume(17, 5);
        OrdealItem alien = Conf.OrdealItem2s[5];
        stage.NoticeControl.OnOKClick();
        if (skill)
            stage.TribeInfo.TechInfo.AddTech(alien.musts[0], Conf.FieldTech1s[alien.musts[0]].field, SourceType.Study);
        // The ordeal row belongs to ConfManager. Its power is put back in finally, even if firing
        // throws, so the edit does not outlast this test.
        int power = alien.power, count = stage.TribeInfo.TotalCount;
        alien.power = 1;
        try
        {
            Fire(stage, "OrdealAlien");
            Click(Row(stage.PopupControl.ListControl, 0));
        }
        finally { alien.power = power; }
        // The expected loss text is that of the first fight row for ordeal 5 with result 0 or
        // more. Its {0} becomes \d+, so any loss number matches.
        OrdealFight band = Conf.OrdealFights[5].First(f => f.result >= 0);
        string loss = stage.NoticeControl.ContentText.text;
        Assert.Matches("^" + band.desc.Replace("{0}", "\\d+") + "$", loss);
        stage.NoticeControl.OnOKClick();

        // With the skill, sucs_desc is formatted with Elk in both of its slots; without it, the
        // plain fail_desc shows.
        Assert.Equal(skill ? string.Format(alien.sucs_desc, "Elk", "Elk") : alien.fail_desc, stage.FinishControl.ContentText.text);
        Assert.Equal(skill ? band.impact : 0, stage.TribeInfo.OrdealInfo.GetImpact());
        // The loss is taken as all the digits of the notice. A text saying "lost 12" gives 12, so
        // with the skill the tribe shrinks by 12; without it the tribe keeps its count.
        Assert.Equal(skill ? count - int.Parse(new string(loss.Where(char.IsDigit).ToArray())) : count, stage.TribeInfo.TotalCount);
        stage.FinishControl.OnFinishClick();
        // With the skill the Culture ending shows with BtnPanel1; without it the Alien ending
        // shows with BtnPanel2.
        Assert.Equal(Conf.EndingItems[(int)(skill ? EndingType.Culture : EndingType.Alien)].desc, EndingManager.Instance.DescText.text);
        Assert.Equal(skill, EndingManager.Instance.BtnPanel1.activeSelf);
        Assert.Equal(!skill, EndingManager.Instance.BtnPanel2.activeSelf);
    }

    [Fact]
    public void TheCenturyFloodIsNarratedAndLeavesALegendListedOnTheMenu()
    {
        StageManager stage = Begin(false);
        TribeInfo tribe = stage.TribeInfo;
        Fire(stage, "CenturyFlood");
        string last = Conf.EndingFloods[4][0].talk;
        // Game time moves one second at a time, at most 900 times, until the narration ends with
        // the last flood talk.
        for (int i = 0; i < 900 && !stage.StoryControl.ContentText.text.EndsWith(last); i++)
            Engine.Advance(1);
        string told = stage.StoryControl.ContentText.text;
        // The story opens with talk 1 formatted with the tribe name. It contains talk 2 with the
        // chief's name and talk 3 once for each People figure.
        Assert.StartsWith(string.Format(Conf.EndingFloods[1][0].talk, "Elk"), told);
        Assert.Contains(string.Format(Conf.EndingFloods[2][0].talk, tribe.FigureInfo.GetFigures((int)FigureKind.Chief)[0].Name), told);
        Assert.All(tribe.FigureInfo.GetFigures((int)FigureKind.People), f => Assert.Contains(string.Format(Conf.EndingFloods[3][0].talk, f.Name), told));
        Assert.EndsWith(last, told);

        // The first legend asks only for people: this tribe reaches it.
        LegendItem legend = Conf.LegendItem1s[0];
        stage.StoryControl.OnOKClick();
        // Regex.Escape turns each {n} into \{n}, so those forms are replaced: {0} and {1} by any
        // text, and {2} and {3} by Elk.
        Assert.Matches("^" + Regex.Escape(legend.desc).Replace("\\{0}", ".+").Replace("\\{1}", ".+").Replace("\\{2}", "Elk").Replace("\\{3}", "Elk") + "$",
            stage.FinishControl.ContentText.text);
        stage.FinishControl.OnFinishClick();
        EndingManager ending = EndingManager.Instance;
        // The ending text is the Flood ending's desc, a line break, and LegendDesc formatted with
        // the legend's name.
        Assert.Equal(Conf.EndingItems[(int)EndingType.Flood].desc + "\n" + string.Format(Conf.ShowInfos["LegendDesc"], legend.name), ending.DescText.text);
        Assert.True(ending.BtnPanel1.activeSelf);
        Assert.False(ending.BtnPanel2.activeSelf);

        // Leaving without saving removes the running game. A new LegendManager that runs Init must
        // still find the reached legend.
        ending.OnNoSaveClick();
        Assert.True(StartManager.Instance.gameObject.activeSelf);
        Assert.Null(GameControl.Instance.DataManager.LoadGame());
        var saved = new LegendManager(GameControl.Instance);
        saved.Init();
        Assert.True(saved.IsExist(legend.id));

        // The legends from the menu: the reached one first, marked done; its hint slides down once.
        StartManager.Instance.OnLegendClick();
        LegendControl legends = StartManager.Instance.LegendControl;
        Transform first = Row(legends.ListControl, 0);
        Assert.Equal(legend.name, first.Find("Text1").GetComponent<Text>().text);
        // Text3 marks a reached legend: it is shown on the first row and hidden on the last.
        Assert.True(first.Find("Text3").gameObject.activeSelf);
        Assert.False(Row(legends.ListControl, Conf.LegendItem1s.Count - 1).Find("Text3").gameObject.activeSelf);
        Assert.True(legends.GuideImage.gameObject.activeSelf);
        // After 2.1 s the guide image is hidden and left at y -200; reopening the list does not
        // show it again.
        Engine.Advance(2.1f);
        Assert.False(legends.GuideImage.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, -200, 0), legends.GuideImage.transform.localPosition);
        legends.Close();
        StartManager.Instance.OnLegendClick();
        Assert.False(legends.GuideImage.gameObject.activeSelf);
    }

    [Fact]
    public void TheEndingSavesToAFreeSlotRefusesADuplicateAndEndsTheGame()
    {
        StageManager stage = Begin(false);
        // HandleEnd goes straight to the ending screen. Button3 on row 0 saves into slot 1,
        // because row i stands for slot i + 1; slot 2 sits on row 1, as the tests below show.
        stage.HandleEnd(EndingType.Flood);
        EndingManager.Instance.OnDoSaveClick();
        OnfileControl files = EndingManager.Instance.OnfileControl;
        Click(Row(files.ListControl, 0).Find("Button3"));
        // The slot label is the tribe name plus the mode's save suffix, and the running game is
        // gone once the ending is saved.
        Assert.Equal("Elk" + Conf.ModeItems[(int)GameMode.Story].save, Row(files.ListControl, 0).Find("Text1").GetComponent<Text>().text);
        Assert.Null(GameControl.Instance.DataManager.LoadGame());

        // Saving the same ending again into row 1 is refused with SaveError1, and slot 2 stays
        // empty.
        Click(Row(files.ListControl, 1).Find("Button3"));
        Assert.Equal(Conf.ShowInfos["SaveError1"], files.PromptText.text);
        Assert.Null(GameControl.Instance.OnfileManager.Get(2));

        files.OnAssistClick();
        AssistControl assist = EndingManager.Instance.transform.Find("AssistPanel").GetComponent<AssistControl>();
        Assert.True(assist.gameObject.activeInHierarchy);
        // The assist text is the Onfile entry's desc formatted with 2.
        Assert.Equal(string.Format(Conf.AssistItems["Onfile"].desc, 2), assist.ContentText.text);
    }

    // The slots shown are the normal number, or the larger one once their feature is paid.
    [Fact]
    public void SlotsFollowTheUnlockedCount()
    {
        StageManager stage = Begin(false);
        ActiveFunc func = Conf.ActiveFuncs["save_count"];
        OnfileControl files = stage.ActionControl.OnfileControl;
        stage.ActionControl.OnOnfileClick();
        Assert.Equal(func.normal_num, Shown(files.ListControl));
        files.OnCloseClick();
        // Setting IsPay on the save_count feature's activation data is enough for the next opening
        // of the list to show active_num rows.
        GameControl.Instance.ActiveManager.GetData((ActiveType)func.active_id).IsPay = true;
        stage.ActionControl.OnOnfileClick();
        Assert.Equal(func.active_num, Shown(files.ListControl));
    }

    [Fact]
    public void ASavedSlotShowsItsUploadFailsAndItIsDeleted()
    {
        StageManager stage = Begin(false);
        // Slot 2 is filled and shown on row 1, with OnfileDesc formatted with 30, 5 and 9. Row 0
        // stays empty and shows Text3.
        GameControl.Instance.OnfileManager.Save(2, "Ant", 30, 5, 9);
        stage.ActionControl.OnOnfileClick();
        OnfileControl files = stage.ActionControl.OnfileControl;
        Assert.True(Row(files.ListControl, 0).Find("Text3").gameObject.activeSelf);
        Transform slot = Row(files.ListControl, 1);
        Assert.Equal(string.Format(Conf.ShowInfos["OnfileDesc"], 30, 5, 9), slot.Find("Text2").GetComponent<Text>().text);

        // Button1 uploads the slot over the network. Until waits for the prompt, which is expected
        // to read UploadError2.
        Click(slot.Find("Button1"));
        Until(() => files.PromptText.gameObject.activeSelf);
        Assert.Equal(Conf.ShowInfos["UploadError2"], files.PromptText.text);

        // Button2 deletes the slot at once: slot 2 is empty again, and its row shows Text3.
        Click(slot.Find("Button2"));
        Assert.Null(GameControl.Instance.OnfileManager.Get(2));
        Assert.True(slot.Find("Text3").gameObject.activeSelf);
    }

    // The work pointer blinks through its four steps twice in two seconds, on the first visit only.
    [Fact]
    public void TheAllocationHintBlinksOnTheFirstVisitOnly()
    {
        StageManager stage = Begin(false);
        AllocControl alloc = stage.ActionControl.AllocControl;
        stage.ActionControl.OnAllocClick();
        Assert.True(alloc.GuideImage.gameObject.activeSelf);
        // The image opens at alpha 0.5 and reads 0.8 after 0.3 s. It is hidden 2.3 s after
        // opening, and it stays hidden when the panel is opened again.
        Assert.Equal(0.5f, alloc.GuideImage.color.a);
        Engine.Advance(0.3f);
        Assert.Equal(0.8f, alloc.GuideImage.color.a);
        Engine.Advance(2f);
        Assert.False(alloc.GuideImage.gameObject.activeSelf);
        alloc.OnCloseClick();
        stage.ActionControl.OnAllocClick();
        Assert.False(alloc.GuideImage.gameObject.activeSelf);
    }

    [Fact]
    public void VersionForumAndContact()
    {
        StageManager stage = Begin(false);
        InfoControl info = InfoControl.Instance;
        // The contact line is ContactDesc formatted with InfoControl's QqGroup.
        Assert.Equal(string.Format(Conf.ShowInfos["ContactDesc"], info.QqGroup), stage.ViewControl.ContactText.text);
        stage.ActionControl.OnVersionClick();
        VersionControl version = stage.ActionControl.VersionControl;
        Assert.Equal(info.VerNow, version.NowText.text);
        // With no update needed, the update button prints nothing and shows its prompt. Once
        // NeedUpd is set, it opens UpdUrl, which shows as an "OpenURL: " line on the console, just
        // as the forum button opens FrmUrl.
        Assert.Equal("", Printed(version.OnUpdateClick));
        Assert.True(version.PromptText.gameObject.activeSelf);
        info.NeedUpd = true;
        Assert.Contains("OpenURL: " + info.UpdUrl, Printed(version.OnUpdateClick));
        Assert.Contains("OpenURL: " + info.FrmUrl, Printed(stage.ActionControl.OnForumClick));
    }

    [Fact]
    public void RedeemPanelSendsTheCodeAndReportsTheFailedRequest()
    {
        StageManager stage = Begin(false);
        stage.ActionControl.OnRedeemClick();
        // The channel's control is cast to HykbControl. An empty code is still sent, and once the
        // shade hides, the notice carries the msg of RedeemCheck entry 1.
        HykbControl hykb = (HykbControl)ChnlHandler.Instance.Control;
        Assert.True(hykb.RedeemPanel.activeInHierarchy);
        Assert.True(hykb.RedeemEmpty.gameObject.activeSelf);

        hykb.RedeemInput.text = "";
        hykb.OnRedeemClick();
        Until(() => !hykb.RedeemShade.activeSelf);
        Assert.Equal(Conf.HykbRecodes["RedeemCheck"][1].msg, hykb.NoticeControl.ContentText.text);
        hykb.NoticeControl.OnOKClick();

        // The obtain and go-to buttons open the manager's RedeemUrl and GameUrl.
        Assert.Contains("OpenURL: " + ChnlHandler.Instance.Manager.RedeemUrl, Printed(hykb.OnObtainClick));
        Assert.Contains("OpenURL: " + ChnlHandler.Instance.Manager.GameUrl, Printed(hykb.OnGotoClick));
    }

    // Back to the menu and reopened; a legend's details from the stage list what it needs.
    [Fact]
    public void ReturningToTheMenuAndReopeningResumesTheTribe()
    {
        StageManager stage = Begin(false);
        // Returning hides the stage and shows the menu. OnStotyClick brings back the same stage
        // object, with the tribe still named Elk and the year still StartYear.
        stage.ActionControl.OnReturnClick();
        Assert.True(StartManager.Instance.gameObject.activeSelf);
        Assert.False(stage.gameObject.activeSelf);
        StartManager.Instance.OnStotyClick();
        Assert.True(stage.gameObject.activeSelf);
        Assert.Equal("Elk", stage.TribeInfo.Name.Value);
        Assert.Equal(Conf.GlobalInfos["StartYear"], stage.TimeManager.CurrentYear);

        stage.ActionControl.OnLegendClick();
        LegendControl legends = stage.ActionControl.LegendControl;
        LegendItem last = Conf.LegendItem1s.Last();
        // The last legend's details are LegendCDesc with its count limit, then one LegendTDesc
        // line per needed skill name.
        Click(Row(legends.ListControl, Conf.LegendItem1s.Count - 1));
        Assert.Equal(string.Format(Conf.ShowInfos["LegendCDesc"], last.count_limit) + string.Concat(last.tech_limit.Select(
            id => "\n" + string.Format(Conf.ShowInfos["LegendTDesc"], Conf.FieldTech1s[id].name))), legends.ContentText.text);
    }
}
