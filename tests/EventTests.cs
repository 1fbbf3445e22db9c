/*
 * Drives the event system through a small tribe: Play.Due forces a trigger onto the current day,
 * then Raise drains EventManager's queue directly, or Fire lets Work hand the event to its handler
 * and reads the popup. A test that needs a roll to go one way swaps a SocialCalcs or EventCalc
 * entry for the length of a body and restores it in a finally, so the shared ConfManager singleton
 * is left as shipped for later tests. Handlers apply their effects only when Click confirms the
 * popup, so counts are asserted after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using TribeMaster.Conf;
using TribeMaster.Data;
using TribeMaster.Event;
using UnityEngine.UI;
using Xunit;

// Random events: each trigger fires as EventProducer fires it on a day, and EventManager hands the
// event to its handler's popup.
public class EventTests
{
    /// <summary>
    /// Every test builds its own tribe, so tribe state never carries over between tests; only the
    /// shared config needs undoing.
    /// </summary>
    static StageManager NewTribe() => Play.NewTribe(5);

    // The events of that key raised, taken from the manager's queue before any handler runs (a
    // trigger the year's random draw put on this day may queue its own).
    static List<EventInfo> Raise(StageManager stage, string key)
    {
        // Due queues the trigger before draining. The loop runs until the first null, so every
        // queued event is removed, and events of other keys are dropped without being handled.
        Play.Due(stage, key);
        var list = new List<EventInfo>();
        for (EventInfo info; (info = stage.EventManager.RemoveEvent()) != null; )
            if (info._name == key)
                list.Add(info);
        return list;
    }

    // The manager hands the event to its handler; the popup's content is returned.
    static string Fire(StageManager stage, string key)
    {
        Play.Due(stage, key);
        // Work passes the queued event to its handler, and three engine steps let the popup open
        // before its active state is read; null means no popup opened.
        stage.EventManager.Work();
        Engine.Step(3);
        return stage.PopupControl.gameObject.activeSelf ? stage.PopupControl.ContentText.text : null;
    }

    static void Click(StageManager stage)
    {
        // Only the first button of the popup's list is pressed.
        stage.PopupControl.ListControl.transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
    }

    // Runs body with a config entry replaced, then puts the shipped one back.
    static void With<K, V>(Dictionary<K, V> table, K key, V value, Action body)
    {
        // Reading the indexer throws when the key is absent, so only existing entries can be
        // swapped; the finally restores the old value even when an assertion in body fails.
        V old = table[key];
        table[key] = value;
        try { body(); } finally { table[key] = old; }
    }

    /// <summary>
    /// Each band reads as {down_limit, up_limit, rate, other_limit}, with resort_limit fixed at 20
    /// and repute at 7. For example {-100, 100, 100, -10} accepts any relation from -100 to 100,
    /// passes every roll at rate 100 and sets other_limit to -10; the 7 is the repute gain the
    /// tests later find on the neighbour.
    /// </summary>
    static List<SocialCalc> Calc(params int[][] bands) => bands.Select(b => new SocialCalc(new Hashtable {
        { "id", 0 }, { "rate", b[2] }, { "down_limit", b[0] }, { "up_limit", b[1] }, { "other_limit", b[3] }, { "resort_limit", 20 }, { "repute", 7 } })).ToList();

    [Fact]
    public void ANeighbourJoinsTheTribe()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        SocialData first = tribe.SocialInfo.SocialDict.Values.First();
        // The totals are captured before the event so the asserts can compare differences.
        int total = tribe.TotalCount, count = first.Count, repute = first.Repute;

        // A band covering every relation with rate 100 makes the join roll pass; the popup names
        // the joining tribe.
        With(ConfManager.Instance.SocialCalcs, ConfManager.Instance.SocialItems["SocialJoin"].id, Calc(new[] { -100, 100, 100, -10 }),
            () => Assert.Contains(first.Name, Fire(stage, "SocialJoin")));
        // Before any click the neighbour has already used its action for the year and gained the
        // band's repute of 7.
        Assert.False(first.CanAction());
        Assert.Equal(repute + 7, first.Repute);
        // The people move only on confirmation: the tribe gains the neighbour's whole count and
        // its Status reads 0.
        Click(stage);
        Assert.Equal(total + count, tribe.TotalCount);
        Assert.Equal(0, first.Status);
    }

    [Fact]
    public void SocialRollsTakeTheFirstBandHoldingTheValueAndOneActionAYear()
    {
        StageManager stage = NewTribe();
        var socials = stage.TribeInfo.SocialInfo.SocialDict.Values.ToList();
        int id = ConfManager.Instance.SocialItems["SocialAlly"].id;
        // Relation 0 lies in both bands: the first fails its roll and the second is not tried.
        With(ConfManager.Instance.SocialCalcs, id, Calc(new[] { -100, 100, 0, 0 }, new[] { -100, 100, 100, 0 }),
            () => Assert.Empty(Raise(stage, "SocialAlly")));
        // The first band now spans only 50 to 100, so relation 0 falls outside it and the second
        // band, at rate 100, decides: the roll passes.
        With(ConfManager.Instance.SocialCalcs, id, Calc(new[] { 50, 100, 0, 0 }, new[] { -100, 100, 100, 0 }), () =>
        {
            int repute = socials[0].Repute;
            // The event's id argument names the allying neighbour, whose repute rises by the
            // band's 7.
            Assert.Equal(socials[0].ID, (int)Raise(stage, "SocialAlly").Single()._args["id"]);
            Assert.Equal(repute + 7, socials[0].Repute);
            // The first tribe has had its action this year; the next one is asked.
            Assert.Equal(socials[1].ID, (int)Raise(stage, "SocialAlly").Single()._args["id"]);
        });
    }

    [Fact]
    public void AFightTakesAWeakerNeighbourNeverTheAttackerItself()
    {
        StageManager stage = NewTribe();
        ConfManager conf = ConfManager.Instance;
        var socials = stage.TribeInfo.SocialInfo.SocialDict.Values.ToList();
        // The asserts below expect a count of 150 to give this neighbour a weaker tribe to attack.
        socials[0].Count = 150;
        int id = conf.SocialItems["SocialFight"].id;
        var fights = new List<EventInfo>();
        // The shipped target limit, with every roll passing: each neighbour attacks once a year.
        With(conf.SocialCalcs, id, Calc(new[] { -100, 100, 100, conf.SocialCalcs[id][0].other_limit }), () =>
        {
            // Due is raised once per neighbour, since each acts once a year; every event whose
            // name starts with SocialFight is kept, not only the exact key.
            foreach (SocialData data in socials)
            {
                Play.Due(stage, "SocialFight");
                for (EventInfo info; (info = stage.EventManager.RemoveEvent()) != null; )
                    if (info._name.StartsWith("SocialFight"))
                        fights.Add(info);
            }
        });
        Assert.Contains(fights, f => (int)f._args["attack_id"] == socials[0].ID);
        // Each fight pairs an attacker whose GetTribeLevel level is strictly above its defender's,
        // which also rules out a tribe attacking itself.
        Assert.All(fights, f => Assert.True(conf.GetTribeLevel(stage.TribeInfo.SocialInfo.SocialDict[(int)f._args["attack_id"]].Count).level
            > conf.GetTribeLevel(stage.TribeInfo.SocialInfo.SocialDict[(int)f._args["defense_id"]].Count).level));
    }

    [Fact]
    public void NeighboursLoseByOtherWeightAndTheTribeBySelfWeight()
    {
        StageManager stage = NewTribe();
        // The first row weighs only the tribe itself with zero loss, the second only neighbours
        // with a loss of 50 both down and up; installing them at every level makes the outcome
        // independent of tribe size.
        var rows = new List<BehitLoss>
        {
            new BehitLoss(new Hashtable { { "level", 0 }, { "other_weight", 0 }, { "self_weight", 100 }, { "down_loss", 0 }, { "up_loss", 0 }, { "desc", "" } }),
            new BehitLoss(new Hashtable { { "level", 0 }, { "other_weight", 100 }, { "self_weight", 0 }, { "down_loss", 50 }, { "up_loss", 50 }, { "desc", "" } }),
        };
        var losses = ConfManager.Instance.BehitLosss;
        // A shallow copy of the level map; the finally clears the live map and refills it from
        // this copy.
        var saved = new Dictionary<int, List<BehitLoss>>(losses);
        try
        {
            foreach (int level in ConfManager.Instance.TribeLevels.Keys)
                losses[level] = rows;
            SocialData first = stage.TribeInfo.SocialInfo.SocialDict.Values.First();
            With(ConfManager.Instance.SocialCalcs, ConfManager.Instance.SocialItems["SocialBehit"].id, Calc(new[] { -100, 100, 100, 0 }),
                () => Assert.Equal(first.Count / 2, (int)Raise(stage, "SocialBehit").Single()._args["count"]));
            // NaturalHit on the tribe itself takes the self-weight row, whose loss is 0.
            Assert.Equal(0, (int)Raise(stage, "NaturalHit").Single()._args["count"]);
        }
        finally
        {
            losses.Clear();
            foreach (var pair in saved) losses[pair.Key] = pair.Value;
        }
    }

    [Fact]
    public void ANeighbourSeeksOnlyGoodsAboveItsLimit()
    {
        StageManager stage = NewTribe();
        ConfManager conf = ConfManager.Instance;
        // Goods 1, 5 and 6 are added with amount 0; only good 6 gets a social value of 2, above
        // the band's other_limit of 1.
        foreach (int goods in new[] { 1, 5, 6 })
            stage.TribeInfo.GoodsInfo.AddGoods(goods, 0);
        // The shared config is edited in place; the finally writes back 1 rather than the earlier
        // value.
        conf.GoodsItem1s[6].social = 2;
        try
        {
            // Each neighbour asks once, and only for the good whose social value is above 1.
            With(conf.SocialCalcs, conf.SocialItems["SocialSeekM"].id, Calc(new[] { -100, 100, 100, 1 }), () =>
            {
                // One Raise per neighbour, each expecting a single event for good 6.
                foreach (SocialData data in stage.TribeInfo.SocialInfo.SocialDict.Values.ToList())
                    Assert.Equal(6, (int)Raise(stage, "SocialSeekM").Single()._args["goods_id"]);
            });
        }
        finally { conf.GoodsItem1s[6].social = 1; }
    }

    [Fact]
    public void SearchesAndBeastsDrawOnlyAKindWithSomethingLeft()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        // The used-up kinds hold most of the weight; each draw still finds one of the kind left.
        foreach (int goods in new[] { 1, 2, 3, 4 })
            tribe.GoodsInfo.AddGoods(goods, 0);
        tribe.TempInfo.AddTemp(-1, 100, 106, 1);
        tribe.Search.Change(1000);
        foreach (int beast in new[] { 1, 2, 3 })
            tribe.BeastInfo.AddOccur(beast);
        // Two draws must yield 5 and 6; they are sorted before comparing because the draw order is
        // random.
        Assert.Equal(new[] { 5, 6 }, new[] { 0, 1 }.Select(_ => (int)Raise(stage, "SearchGoods").Single()._args["id"]).OrderBy(id => id));
        // With occurrences 1 to 3 recorded, the two beast draws must come out as 4 and 5.
        Assert.Equal(new[] { 4, 5 }, new[] { 0, 1 }.Select(_ => (int)Raise(stage, "BeastCome").Single()._args["id"]).OrderBy(id => id));
    }

    [Fact]
    public void RefugeesJoin()
    {
        StageManager stage = NewTribe();
        int total = stage.TribeInfo.TotalCount;
        string content = Fire(stage, "RefugeeJoin");
        // The popup states how many refugees came; Single throws unless exactly one count from 1
        // to 4 appears in it.
        int count = Enumerable.Range(1, 4).Single(n => content.Contains(n + " refugees"));
        Click(stage);
        Assert.Equal(total + count, stage.TribeInfo.TotalCount);
    }

    [Fact]
    public void HuntersDieWithinTheYearsAllowance()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        // Five members are placed on this alloc so one can die.
        AllocData hunt = tribe.AllocInfo.GetAlloc(2);
        hunt.Count = 5;
        // With DeathCount at DeathLimit the year's allowance is spent and no DeathHunt is queued.
        tribe.MemberInfo.DeathCount = tribe.MemberInfo.DeathLimit;
        Assert.Empty(Raise(stage, "DeathHunt"));

        // One death left: after the click the alloc drops from 5 to 4, the total falls by one and
        // DeathCount reaches the limit.
        tribe.MemberInfo.DeathCount = tribe.MemberInfo.DeathLimit - 1;
        int total = tribe.TotalCount;
        Assert.Contains("1 hunters", Fire(stage, "DeathHunt"));
        Click(stage);
        Assert.Equal(4, hunt.Count);
        Assert.Equal(total - 1, tribe.TotalCount);
        Assert.Equal(tribe.MemberInfo.DeathLimit, tribe.MemberInfo.DeathCount);
    }

    [Fact]
    public void ASeekerJoinsAndOddFiguresHaveTalent()
    {
        StageManager stage = NewTribe();
        FigureInfo figures = stage.TribeInfo.FigureInfo;
        int count = figures.TotalCount, total = stage.TribeInfo.TotalCount;
        string content = Fire(stage, "ChiefSeeker");
        // The last figure in the dictionary is taken as the newly joined seeker.
        FigureData seeker = figures.FigureDict.Values.Last();
        Assert.Equal(count + 1, figures.TotalCount);
        Assert.Contains(seeker.Name, content);
        Click(stage);
        Assert.Equal(total + 1, stage.TribeInfo.TotalCount);

        // FigureOddity picks only figures whose talent reaches other_limit.
        EventCalc calc = ConfManager.Instance.EventCalcs["FigureOddity"][0];
        int limit = calc.other_limit;
        try
        {
            // A limit one above the highest Fieldv leaves no figure eligible, so nothing is
            // raised.
            calc.other_limit = (int)figures.FigureDict.Values.Max(f => f.Fieldv) + 1;
            Assert.Empty(Raise(stage, "FigureOddity"));
            // At the seeker's own Fieldv at least the seeker qualifies; the chosen figure may be
            // any figure at or above it.
            calc.other_limit = (int)seeker.Fieldv;
            int id = (int)Raise(stage, "FigureOddity").Single()._args["id"];
            Assert.True(figures.GetFigure(id).Fieldv >= seeker.Fieldv);
        }
        finally { calc.other_limit = limit; }
    }
}
