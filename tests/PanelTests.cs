/*
 * Builds the whole scene for each test, creates a story tribe through the create view, and then
 * presses panel buttons by calling their click handlers directly. Engine and Android are reset
 * first, and three frames settle the scene after building and after joining. Panel text is
 * compared with ShowInfos format strings filled from the same data, and Logged captures Debug
 * output to check sound and event reporting.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TribeMaster.Conf;
using TribeMaster.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stage's reset, social, setup, rank and recommendation panels, opened through their buttons' handlers.
public class PanelTests
{
    private static StageManager Stage(string name = "Oak")
    {
        StandIn.Engine.Reset();
        StandIn.Android.Reset();
        Program.BuildScene();
        StandIn.Engine.Step(3);
        return Create(name);
    }

    /// <summary>
    /// Story mode is set before the create view opens, at index 0.
    /// </summary>
    private static StageManager Create(string name)
    {
        GameControl.Instance.SetMode(GameMode.Story);
        GameControl.Instance.ChangeView(GameView.Create, 0);
        return Join(name);
    }

    /// <summary>
    /// Skips ahead, names the tribe and joins; also used on its own to rejoin after a reset reopens
    /// creation.
    /// </summary>
    private static StageManager Join(string name)
    {
        CreateManager.Instance.OnSkipClick();
        CreateManager.Instance.NameInput.text = name;
        CreateManager.Instance.OnJoinClick();
        StandIn.Engine.Step(3);
        return StageManager.Instance;
    }

    /// <summary>
    /// Reads the Text of a named child within the list row at the given index.
    /// </summary>
    private static string Row(ListControl list, int index, string text)
    {
        return list.transform.GetChild(index).Find(text).GetComponent<Text>().text;
    }

    /// <summary>
    /// The handler is detached in a finally so a failing action leaves no listener behind.
    /// </summary>
    private static List<string> Logged(System.Action action)
    {
        var log = new List<string>();
        Debug.Logged += log.Add;
        try { action(); }
        finally { Debug.Logged -= log.Add; }
        return log;
    }

    [Fact]
    public void ResetOffersBothReopensAndTheAdOneBuildsTheBetterTribe()
    {
        StageManager stage = Stage();
        ResetControl reset = stage.ActionControl.ResetControl;
        ConfManager conf = ConfManager.Instance;
        int level = GameControl.Instance.BornManager.GetLevel();
        // Born items are keyed as level times 100 plus the advert kind's born value, for example
        // 203 for level 2 and born 3.
        BornItem plain = conf.BornItems[level * 100 + conf.AdvertKinds[0].born];
        BornItem better = conf.BornItems[level * 100 + conf.AdvertKinds[4].born];

        stage.ActionControl.OnResetClick();
        // Both offers show ReopenVerify filled with the item's count range and talent range.
        Assert.Equal(string.Format(conf.ShowInfos["ReopenVerify"], plain.count[0], plain.count[1], plain.talent[0], plain.talent[1]),
            reset.ContentText.text);
        Assert.Equal(string.Format(conf.ShowInfos["ReopenVerify"], better.count[0], better.count[1], better.talent[0], better.talent[1]),
            reset.AdvertText.text);

        // Sigmob's and Admob's videos are used up; GDT's is closed before its end: the ad failed.
        StandIn.Android.Slot("sigmob.YOUR_SIGMOB_REWARD_ID").Show(() => { });
        StandIn.Android.Slot("admob.rewardedVideo").Show(() => { });
        reset.OnAdvertClick();
        // The remaining video is closed before its end through its callback, so the panel stays
        // open and shows OfferError2.
        GameObject.Find("AdsControl").GetComponent<CallTxgdt>().VideoBack("onADClose");
        StandIn.Engine.Advance(0.5f);
        Assert.True(reset.gameObject.activeSelf);
        Assert.Equal(conf.ShowInfos["OfferError2"], reset.PromptText.text);

        // After five more seconds a second attempt succeeds and closes the panel, and the rejoined
        // tribe carries the better item's id.
        StandIn.Engine.Advance(5f);
        reset.OnAdvertClick();
        StandIn.Engine.Advance(0.5f);
        Assert.False(reset.gameObject.activeSelf);
        Assert.Equal(better.id, Join("Elk").TribeInfo.Ident);

        // A reset without the ad gives the plain item.
        stage.ActionControl.OnResetClick();
        reset.OnResetClick();
        Assert.Equal(plain.id, Join("Fox").TribeInfo.Ident);
    }

    [Fact]
    public void SocialListsTheKnownTribesWithStandingAndStatus()
    {
        StageManager stage = Stage();
        ConfManager conf = ConfManager.Instance;
        var tribes = new List<SocialData>(stage.TribeInfo.SocialInfo.SocialDict.Values);
        // Row 0 is the ally, showing SocialAlly; row 1 has count 0 and shows SocialDead; row 2 is
        // ordinary and hides its status text.
        tribes[0].SetAlly();
        tribes[1].Count = 0;

        stage.ActionControl.OnSocialClick();
        ListControl list = stage.ActionControl.SocialControl.ListControl;
        Assert.Equal(tribes[2].Name, Row(list, 2, "Text1"));
        Assert.Equal(string.Format(conf.ShowInfos["CountDesc"], tribes[2].Count), Row(list, 2, "Text2"));
        Assert.Equal(string.Format(conf.ShowInfos["SocialDesc"], conf.GetTribeRepute(tribes[2].Repute).name, tribes[2].Relation),
            Row(list, 2, "Text3"));
        Assert.Equal(conf.ShowInfos["SocialAlly"], Row(list, 0, "Text4"));
        Assert.Equal(conf.ShowInfos["SocialDead"], Row(list, 1, "Text4"));
        Assert.False(list.transform.GetChild(2).Find("Text4").gameObject.activeSelf);
    }

    [Fact]
    public void SetupSwitchesAreHonouredAndHoldAfterARestart()
    {
        StageManager stage = Stage();
        SetupControl setup = stage.ActionControl.SetupControl;
        stage.ActionControl.OnSetupClick();
        List<string> log = Logged(() =>
        {
            setup.MusicToggle.isOn = false;
            setup.EffectToggle.isOn = false;
            // Its click sound is not played.
            stage.ActionControl.OnSetupClick();
        });
        // Turning music off logs exactly one stop and nothing else.
        Assert.Equal(new[] { "[audio] MusicSource: stop" }, log);
        Assert.Equal(ConfManager.Instance.ShowInfos["SwitchOff"], setup.MusicText.text);
        // The app quits: PlayerPrefs are written.
        PlayerPrefs.Save();

        // The scene is rebuilt from scratch, so the switches read below come from the saved prefs.
        stage = Stage();
        stage.ActionControl.OnSetupClick();
        Assert.False(stage.ActionControl.SetupControl.MusicToggle.isOn);
        Assert.False(SoundControl.Instance.Effect);
        stage.ActionControl.SetupControl.EffectToggle.isOn = true;
        stage.ActionControl.SetupControl.MusicToggle.isOn = true;
        Assert.True(SoundControl.Instance.Effect && SoundControl.Instance.Music);
        // Both switches are back on and saved, so the prefs hold sound on again.
        PlayerPrefs.Save();
    }

    [Fact]
    public void RankOrdersTheSavedTribesByPeopleThenInfluence()
    {
        Stage();
        OnfileManager files = GameControl.Instance.OnfileManager;
        // Both tribes have 30 people, so the next value decides: Bee's 8 over Ant's 5 puts Bee
        // first.
        files.Save(1, "Ant", 30, 5, 9);
        files.Save(2, "Bee", 30, 8, 2);
        // Ending the stage brings up the ending manager that holds the rank panel.
        StageManager.Instance.HandleEnd(EndingType.Flood);

        EndingManager.Instance.OnRankClick();
        ListControl list = EndingManager.Instance.RankControl.ListControl;
        Assert.Equal("Bee" + ConfManager.Instance.ShowInfos["Tribe"], Row(list, 0, "Text2"));
        Assert.Equal(string.Format(ConfManager.Instance.ShowInfos["OnfileDesc"], 30, 5, 9), Row(list, 1, "Text3"));
        // Text1 holds the rank as text, 2 for the second row.
        Assert.Equal("2", Row(list, 1, "Text1"));
    }

    [Fact]
    public void RecomReportsItsGamesAndOpensTheClickedOne()
    {
        StageManager stage = Stage();
        // The expected games are read from the same recom resource the panel lists.
        var games = (ArrayList)MiniJson.jsonDecode(Resources.Load<TextAsset>("recom").text);
        var game = (Hashtable)games[1];
        var output = new StringWriter();
        TextWriter console = System.Console.Out;
        List<string> log = Logged(() =>
        {
            stage.ActionControl.OnRecomClick();
            ListControl list = stage.ActionControl.RecomControl.ListControl;
            Assert.Equal(game["name"], Row(list, 1, "Text1"));
            // Console output is redirected only around the click, since the opened link is written
            // there.
            System.Console.SetOut(output);
            list.transform.GetChild(1).GetComponent<Button>().onClick.Invoke();
            System.Console.SetOut(console);
        });
        // Each listed game reports one RcShow event, and the click reports RcClick with that
        // game's id.
        Assert.Equal(games.Count, log.Count(l => l.StartsWith("Umeng event: RcShow")));
        Assert.Contains("Umeng event: RcClick = " + game["id"], log);
        Assert.Contains("OpenURL: " + game["url"], output.ToString());
    }
}
