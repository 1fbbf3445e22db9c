/*
 * Checks the event popups and the panels they open on a fresh tribe from Play.NewTribe(7). Events
 * reach the stage in two ways: Due makes a trigger fall due and returns what was queued, and Show
 * hands a built event straight to the manager. Tests that need a fixed outcome edit ConfManager's
 * tables or weights and restore them in finally, so a failing assertion does not leave the edit
 * behind. Rows, toggles and buttons are found by child position and by the Text, Toggle and Button
 * child names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using StandIn;
using TribeMaster.Conf;
using TribeMaster.Data;
using TribeMaster.Event;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The event panels: offerings, marriage, children, inheritance, battles, and what closes on its timer.
public class EventPanelTests
{
    static StageManager NewTribe()
    {
        StageManager stage = Play.NewTribe(7);
        // Each new scene reads the grouped offer table again; the offer list is kept to one row per offer.
        List<OfferItem> offers = ConfManager.Instance.OfferItem2s;
        // Only the first row of each id is kept, in first-seen order; for example, ids 1, 1, 2
        // become 1, 2. The same list object is refilled, so ConfManager sees the change.
        List<OfferItem> distinct = offers.GroupBy(o => o.id).Select(g => g.First()).ToList();
        offers.Clear();
        offers.AddRange(distinct);
        return stage;
    }

    // A fixed row makes key due today; the producer works the day. The events raised are returned.
    static List<EventInfo> Due(StageManager stage, string key)
    {
        Play.Due(stage, key);
        var list = new List<EventInfo>();
        // Events are removed until RemoveEvent gives null, so they are returned unhandled and the
        // queue is left empty.
        for (EventInfo info; (info = stage.EventManager.RemoveEvent()) != null; )
            list.Add(info);
        return list;
    }

    // The manager hands the event to its handler, as after a day's triggers.
    static void Show(StageManager stage, string name, params (string, object)[] args)
    {
        EventInfo info = stage.EventManager.AllocEvent();
        info._name = name;
        // Each pair becomes an entry of the event's _args.
        foreach (var (key, value) in args)
            info._args[key] = value;
        stage.EventManager.AppendEvent(info);
        stage.EventManager.Work();
        // Three frames let the popup come up before a row is pressed.
        Engine.Step(3);
    }

    static Transform Item(Component list, int i) => list.transform.GetChild(i);
    static void Press(Transform t) => t.GetComponent<Button>().onClick.Invoke();
    static string Label(StageManager stage, int i) => Item(stage.PopupControl.ListControl, i).Find("Text").GetComponent<Text>().text;
    static Toggle Tick(Transform row) => row.Find("Toggle").GetComponent<Toggle>();

    /// <summary>
    /// Only the toggles of active rows are returned, in row order.
    /// </summary>
    static Toggle[] Offers(OfferControl offer) => Enumerable.Range(0, offer.ListControl.transform.childCount)
        .Select(i => Item(offer.ListControl, i)).Where(t => t.gameObject.activeSelf).Select(Tick).ToArray();

    [Fact]
    public void TheOfferingOpensOnItsSecondButtonAndLastsTheRestOfTheYear()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        stage.TimeManager.Init(tribe.TimeManager.CurrentYear, 2, 1);
        Show(stage, "OfferPrompt");
        // The prompt's rows are Later, then Offer; the second opens the offer panel with an
        // allowance of 2.
        Assert.Equal(new[] { "Later", "Offer" }, new[] { Label(stage, 0), Label(stage, 1) });
        Press(Item(stage.PopupControl.ListControl, 1));
        OfferControl offer = stage.OfferControl;
        Assert.True(offer.gameObject.activeSelf);
        Assert.Equal("2", offer.TotalText.text);

        // Two of the three offers fit the allowance of a poor tribe; the third stays unticked.
        Toggle[] offers = Offers(offer);
        foreach (Toggle toggle in offers)
            toggle.isOn = true;
        // When all three offers are ticked in turn, the third stays off, with OfferError3 shown
        // and no surplus left.
        Assert.Equal(new[] { true, true, false }, offers.Select(t => t.isOn));
        Assert.Equal(ConfManager.Instance.ShowInfos["OfferError3"], offer.PromptText.text);
        Assert.Equal("0", offer.SurplusText.text);

        int before = tribe.TempInfo.TempList.Count;
        // Confirming closes the popup and adds one temp entry per ticked offer, each lasting the
        // days left from GetSurplusDay.
        offer.OnConfirmClick();
        Assert.False(stage.PopupControl.gameObject.activeSelf);
        var added = tribe.TempInfo.TempList.Skip(before).ToList();
        Assert.Equal(2, added.Count);
        Assert.All(added, t => Assert.Equal(tribe.TimeManager.GetSurplusDay(), t.Days));
    }

    [Fact]
    public void OffersKeptFromLastTimeAreTickedOnlyWithinTheNewAllowance()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        OfferControl offer = stage.OfferControl;
        // Change adds a delta, so 60 - Fortune.Value sets the fortune to exactly 60; at 45, for
        // example, it adds 15. At 60 the allowance is 3.
        tribe.Fortune.Change(60 - tribe.Fortune.Value);
        offer.Show();
        Assert.Equal("3", offer.TotalText.text);
        foreach (Toggle toggle in Offers(offer))
            toggle.isOn = true;
        offer.OnConfirmClick();

        // At a fortune of 30 the reopened panel keeps earlier ticks only while they fit: the first
        // two stay on, the third is off, and nothing is left over.
        tribe.Fortune.Change(30 - tribe.Fortune.Value);
        offer.Show();
        Assert.Equal(new[] { true, true, false }, Offers(offer).Select(t => t.isOn));
        Assert.Equal("0", offer.SurplusText.text);
    }

    [Fact]
    public void MatchmakingSaysThereAreNoYoungAndClosesOnItsTimerOrCountsThem()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        // The cohort born MarryAge years ago is emptied. GetMember may give null when that year
        // has no cohort, which is why ?. is used.
        int birth = tribe.TimeManager.CurrentYear - ConfManager.Instance.GlobalInfos["MarryAge"];
        MemberData cohort = tribe.MemberInfo.GetMember(birth);
        cohort?.UpdCount(-cohort.MaleCount, -cohort.FemaleCount);
        Show(stage, "BlindDate");
        // With no one of age, the text ends with BlindNoPart. After 4.5 s the close button reads
        // "Close (1)", and one more second closes the popup by itself.
        Assert.EndsWith(ConfManager.Instance.ShowInfos["BlindNoPart"], stage.PopupControl.ContentText.text);
        Engine.Advance(4.5f);
        Assert.Equal("Close (1)", stage.PopupControl.CloseText.text);
        Engine.Advance(1);
        Assert.False(stage.PopupControl.gameObject.activeSelf);

        // With 3 men and 2 women in that cohort, the text after PopupInter ends with their counts.
        tribe.MemberInfo.UpdMember(birth, 3, 2);
        Show(stage, "BlindDate");
        Engine.Advance(stage.PopupInter);
        Assert.EndsWith("3 young men and 2 young women are of age.", stage.PopupControl.ContentText.text);
    }

    // Each group holds its weighted outcome behind nine entries of the other one, whose weight is 0.
    // The returned action puts the groups and weights back.
    static Action Weigh<T>(IEnumerable<List<T>> groups, Func<T, bool> weighted, Func<T, int> weight, Action<T, int> weigh)
    {
        // undo collects one restore per group through +=; each restore holds the group's items and
        // weights as they were.
        Action undo = null;
        foreach (List<T> group in groups)
        {
            var items = group.ToList();
            var weights = items.Select(weight).ToList();
            undo += () => { group.Clear(); group.AddRange(items); for (int i = 0; i < items.Count; i++) weigh(items[i], weights[i]); };
            // pick is the first item that weighted accepts, and other is the first it rejects; a
            // group lacking either kind makes First throw.
            T pick = group.First(weighted), other = group.First(o => !weighted(o));
            weigh(pick, 100);
            weigh(other, 0);
            group.Clear();
            // For example, a group [a (weight 30, weighted), b (weight 70)] becomes nine b at
            // weight 0 followed by a at weight 100; undo puts back [a, b] with 30 and 70.
            group.AddRange(Enumerable.Repeat(other, 9).Append(pick));
        }
        return undo;
    }

    [Fact]
    public void AHerdMoveAndABeastFightTakeTheOutcomeTheirWeightsGive()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        ConfManager conf = ConfManager.Instance;
        // Adding the two returned actions gives one delegate that runs both restores.
        Action undo = Weigh(conf.AnimalMoves.Values, m => m.up_loss == 0, m => m.weight, (m, w) => m.weight = w)
            + Weigh(conf.BeastFights[4].Values, f => f.result > 0, f => f.weight, (f, w) => f.weight = w);
        try
        {
            Show(stage, "AnimalMove");
            // Herd moves can only draw the no-loss outcome, so the notice after the second row
            // says no one was hurt.
            Press(Item(stage.PopupControl.ListControl, 1));
            Assert.Contains("no one was hurt", stage.NoticeControl.ContentText.text);
            stage.NoticeControl.OnOKClick();

            BeastItem beast = conf.BeastItem1s.Values.First();
            Show(stage, "BeastCome", ("id", beast.id), ("tribe_id", tribe.SocialInfo.SocialDict.Keys.First()));
            Engine.Advance(stage.PopupInter);
            // The hunting row is found by its label, PopupInfos["BeastCome"].fourth, not by a
            // fixed index. With beast fights weighted to a positive result, hunting kills the
            // beast.
            int hunt = Enumerable.Range(0, stage.PopupControl.ListControl.transform.childCount).First(i => Label(stage, i) == conf.PopupInfos["BeastCome"].fourth);
            Press(Item(stage.PopupControl.ListControl, hunt));
            Assert.True(tribe.BeastInfo.IsDeath(beast.id));
        }
        finally { undo(); }
    }

    [Fact]
    public void ABreakForAFigureThatIsGoneShowsNothingAndTheNextEventFollows()
    {
        StageManager stage = NewTribe();
        // Id -1 names no figure, so the break shows nothing, and the next event's popup must still
        // open.
        Show(stage, "FigureBreak", ("id", -1));
        Show(stage, "RefugeeJoin");
        Assert.True(stage.PopupControl.gameObject.activeSelf);
        Assert.Equal(ConfManager.Instance.PopupInfos["RefugeeJoin"].title, stage.PopupControl.TitleText.text);
    }

    [Fact]
    public void ANoticeClosesOnItsTimerAndLeavesTheNextEventAlone()
    {
        StageManager stage = NewTribe();
        SocialData first = stage.TribeInfo.SocialInfo.SocialDict.Values.First();
        Show(stage, "SocialAlly", ("id", first.ID));
        // RefugeeJoin is queued but not worked, so it can only show after the ally notice closes
        // itself.
        EventInfo next = stage.EventManager.AllocEvent();
        next._name = "RefugeeJoin";
        stage.EventManager.AppendEvent(next);
        Press(Item(stage.PopupControl.ListControl, 0));
        Assert.True(stage.NoticeControl.gameObject.activeSelf);
        // Six seconds are enough for the notice's timer to close it, after which the queued
        // event's popup opens.
        Engine.Advance(6);
        Assert.False(stage.NoticeControl.gameObject.activeSelf);
        Assert.Equal(ConfManager.Instance.PopupInfos["RefugeeJoin"].title, stage.PopupControl.TitleText.text);
    }

    [Fact]
    public void TheChiefMarriesTheWivesHisInfluenceAllows()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        Show(stage, "ChiefMarry");
        Press(Item(stage.PopupControl.ListControl, 0));
        MarryControl marry = stage.MarryControl;
        // The allowance shown is the chief's influence, Cimpact.Intv.
        Assert.Equal(tribe.Cimpact.Intv.ToString(), marry.TotalText.text);
        // Runa (20) and Tovi (15) are more than an influence of 30; Sela (10) still fits beside Runa.
        Transform[] rows = Enumerable.Range(0, 3).Select(i => Item(marry.ListPanel.transform, i)).ToArray();
        // The rows are ticked from last to first. A tick that would pass the influence is turned
        // back off with MarryError1: 20 + 15 = 35 is over 30, while 20 + 10 = 30 fits.
        foreach (int i in new[] { 2, 1, 0 })
            Tick(rows[i]).isOn = true;
        Assert.False(Tick(rows[1]).isOn);
        Assert.Equal(ConfManager.Instance.ShowInfos["MarryError1"], marry.PromptText.text);
        marry.OnConfirmClick();
        // Only the ticked wives are married on confirm, and the popup closes.
        Assert.Equal(new[] { "Runa", "Sela" }, tribe.FigureInfo.GetFigures((int)FigureKind.Wife).Select(f => f.Name).OrderBy(n => n));
        Assert.False(stage.PopupControl.gameObject.activeSelf);
    }

    [Fact]
    public void AWifeBearsChildrenUpToTheLimitAndTheActivatedLimitIsHigher()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        // Without a wife no ChiefChild falls due; once a wife is added, exactly one does.
        Assert.Empty(Due(stage, "ChiefChild"));
        FigureData wife = tribe.FigureInfo.AddFigure(ConfManager.Instance.FigureItems[3], 50);
        Show(stage, Due(stage, "ChiefChild").Single()._name);
        Assert.Equal(new[] { "Later", "Choose" }, new[] { Label(stage, 0), Label(stage, 1) });
        Press(Item(stage.PopupControl.ListControl, 1));
        ChildControl child = stage.ChildControl;
        Transform button = Item(child.ListPanel.transform, 0).Find("Button");
        // Each round presses the wife's button, picks the first child offered and acknowledges the
        // notice.
        for (int i = 0; i < 2; i++)
        {
            Press(button);
            Press(Item(child.ListControl, 0));
            child.NoticeControl.OnOKClick();
        }
        Assert.Equal(2, wife.Childs.Count);
        Assert.All(wife.Childs, id => Assert.Equal((int)FigureKind.Child, tribe.FigureInfo.GetFigure(id).Type));
        // After two children the button is gone and the child list is hidden; once the panel is
        // closed, no ChiefChild falls due any more.
        Assert.False(button.gameObject.activeSelf);
        Assert.False(child.ListControl.gameObject.activeInHierarchy);
        child.OnCloseClick();
        Assert.Empty(Due(stage, "ChiefChild"));

        // Paying for the Special feature makes one ChiefChild due again, because its limit is
        // higher.
        GameControl.Instance.ActiveManager.GetData(ActiveType.Special).IsPay = true;
        Assert.Single(Due(stage, "ChiefChild"));
    }

    [Fact]
    public void TheRetiringChiefsHeirIsChosenAndConfirmed()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        FigureData chief = tribe.FigureInfo.GetChief();
        tribe.FigureInfo.AddFigure(ConfManager.Instance.FigureItems[3], 50);
        // A chief below retirement age raises no ChiefInherit.
        Assert.Empty(Due(stage, "ChiefInherit"));
        // The date is moved to the chief's birth year plus ChiefRetireAge, so the event falls due.
        stage.TimeManager.Init(chief.Birth + ConfManager.Instance.GlobalInfos["ChiefRetireAge"], 10, 1);
        int impact = tribe.Cimpact.Intv;
        Show(stage, Due(stage, "ChiefInherit").Single()._name);
        Press(Item(stage.PopupControl.ListControl, 0));
        InheritControl inherit = stage.InheritControl;
        // The chief is listed first, his wife next.
        Assert.Equal(new[] { chief.Name, "Sela" }, new[] { 0, 1 }.Select(i => Item(inherit.ListControl, i).Find("Text1").GetComponent<Text>().text));
        // Choosing the wife's row changes nothing until the verify panel's confirm button is
        // pressed.
        Press(Item(inherit.ListControl, 1));
        Assert.Equal(tribe.FigureInfo.GetChief(), chief);
        inherit.VerifyControl.ConfirmButton.onClick.Invoke();
        Assert.Equal("Sela", tribe.FigureInfo.GetChief().Name);
        Assert.Equal((int)FigureKind.Past, chief.Type);
        // Integer division leaves the new chief the larger half of the influence: 31 gives 31 - 15
        // = 16. The old chief becomes Past.
        Assert.Equal(impact - impact / 2, tribe.Cimpact.Intv);
        Assert.False(stage.PopupControl.gameObject.activeSelf);
    }

    [Fact]
    public void HelpingTheLosersIsNarratedFromOurSideAndCostsOurNonFighters()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        var calcs = ConfManager.Instance.FightCalcs;
        var saved = calcs.ToList();
        FightCalc won = calcs.Values.SelectMany(c => c).First(c => c.result == 1);
        calcs.Clear();
        // The fight table is replaced by one section-1 row that covers every ratio from 0 to 1e9,
        // with result 1 and all four loss bounds at 10. Its texts are borrowed from a real winning
        // row, and saved holds the original lists, which are put back in finally.
        calcs[1] = new List<FightCalc> { new FightCalc(new Hashtable { { "section", 1 }, { "down_ratio", 0 }, { "up_ratio", 1e9 }, { "weight", 100 },
            { "result", 1 }, { "down_lossa", 10 }, { "up_lossa", 10 }, { "down_lossd", 10 }, { "up_lossd", 10 },
            { "attack_desc", won.attack_desc }, { "defense_desc", won.defense_desc }, { "result_desc", won.result_desc } }) };
        try
        {
            var socials = tribe.SocialInfo.SocialDict.Values.Take(2).ToList();
            Show(stage, "SocialFightR", ("attack_id", socials[0].ID), ("defense_id", socials[1].ID));
            // The totals are read before the row is pressed, because the battle changes them.
            int total = tribe.TotalCount, fighters = tribe.FightCount;
            Press(Item(stage.PopupControl.ListControl, 0));
            // Thirty seconds of game time let the battle's narration reach its last line.
            Engine.Advance(30);
            string last = stage.BattleControl.ContentText.text.Split('\n').Last();
            Assert.StartsWith("We lost. Attackers: " + socials[0].Name + " tribe (lost ", last);
            Assert.Equal(1, tribe.FightInfo.FailData.TotalCount);

            stage.BattleControl.OnOKClick();
            // Our non-fighters are carried off and a tenth of the fighters fall, with integer
            // division. For example, 50 people with 30 fighters keep 50 - 20 - 3 = 27.
            int taken = total - fighters, lost = fighters / 10;
            Assert.Equal(total - taken - lost, tribe.TotalCount);
            string record = stage.ViewControl.RecordText.text.Split('\n').Last();
            // The record line names the carried-off count and contains no negative number.
            Assert.Contains(", " + taken + " carried off)", record);
            Assert.DoesNotMatch(new Regex(@"-\d"), record);
            Assert.StartsWith(string.Format(ConfManager.Instance.ShowInfos["FightGain2"], taken), stage.NoticeControl.ContentText.text);
        }
        finally
        {
            calcs.Clear();
            foreach (var pair in saved) calcs[pair.Key] = pair.Value;
        }
    }

    [Fact]
    public void GiftsAndTradesDrawTheAssetByTheirOwnWeights()
    {
        StageManager stage = NewTribe();
        ConfManager conf = ConfManager.Instance;
        stage.TribeInfo.GoodsInfo.AddGoods(1, 0);
        SocialAsset goods = conf.SocialAssets[1], tech = conf.SocialAssets[2];
        // One rule at rate 100 serves both SocialGive and SocialSwap, so each of them falls due.
        var calc = new List<SocialCalc> { new SocialCalc(new Hashtable { { "id", 0 }, { "rate", 100 }, { "down_limit", -100 }, { "up_limit", 100 },
            { "other_limit", -10 }, { "resort_limit", 20 }, { "repute", 0 } }) };
        (goods.exsort_weight, tech.exsort_weight, goods.give_weight, goods.swap_weight) = (0, 100, 100, 100);
        // saved is a copy of the dictionary, so writing its pairs back undoes the swapped entries.
        var saved = new Dictionary<int, List<SocialCalc>>(conf.SocialCalcs);
        try
        {
            conf.SocialCalcs[conf.SocialItems["SocialGive"].id] = conf.SocialCalcs[conf.SocialItems["SocialSwap"].id] = calc;
            Assert.Equal(1, (int)Due(stage, "SocialGive").Single()._args["give_type"]);
            Assert.Equal(1, (int)Due(stage, "SocialSwap").Single()._args["swap_type"]);
        }
        finally
        {
            (goods.exsort_weight, tech.exsort_weight, goods.give_weight, goods.swap_weight) = (50, 50, 50, 50);
            foreach (var pair in saved) conf.SocialCalcs[pair.Key] = pair.Value;
        }
    }

    [Fact]
    public void FindingATribeCostsTheTribeSearch()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        // fortune is the tier for the current fortune, and its tribe_search is what a search
        // costs.
        TribeFortune fortune = ConfManager.Instance.GetTribeFortune(tribe.Fortune.Value);
        tribe.TempInfo.AddTemp(-1, 100, 106, 1);
        // Search is set one below the cost and UseSearch is cleared, so no SearchTribe falls due.
        // After adding 1000, one does, and UseSearch then holds exactly the cost.
        tribe.Search.Change(fortune.tribe_search - 1 - tribe.Search.Value);
        tribe.SocialInfo.UseSearch = 0;
        Assert.Empty(Due(stage, "SearchTribe"));
        tribe.Search.Change(1000);
        Assert.Equal("SearchTribe", Due(stage, "SearchTribe").Single()._name);
        Assert.Equal(fortune.tribe_search, tribe.SocialInfo.UseSearch);
    }
}
