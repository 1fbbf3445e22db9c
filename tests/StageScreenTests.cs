/*
 * Each test builds a fresh tribe and drives the stage's screens as a player would, through button
 * clicks, slider moves and edited inputs, then checks both the shown text and the state held in
 * TribeInfo. Events are forced with Play.Due, worked by the EventManager, and the engine is
 * stepped so their popup is on screen before Answer presses its first choice. Allocation rows are
 * found by child index in AllocControl.ListPanel, so row i stands for allocation field i+1 and the
 * helpers depend on that order.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using StandIn;
using TribeMaster.Conf;
using TribeMaster.Data;
using TribeMaster.Event;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stage's screens: policies and direction, work allocation and its forced forms, the lists and the help.
public class StageScreenTests
{
    /// <summary>
    /// A new tribe per fact keeps policy, allocation and event state from leaking between tests.
    /// </summary>
    static StageManager NewTribe() => Play.NewTribe(6);

    // A fixed row makes key due today; the producer works the day and the manager shows what was raised.
    static void Fire(StageManager stage, string key)
    {
        Play.Due(stage, key);
        stage.EventManager.Work();
        // Stepping the engine lets the raised event reach the screen; reading the popup before
        // this would see it still closed.
        Engine.Step(3);
    }

    static void Press(Transform t) => t.GetComponent<Button>().onClick.Invoke();
    /// <summary>
    /// The popup's choices are children of its list, so index 0 is always the first answer.
    /// </summary>
    static void Answer(StageManager stage) => Press(stage.PopupControl.ListControl.transform.GetChild(0));
    static Text Text(Transform t, string path) => t.Find(path).GetComponent<Text>();
    static Transform[] Rows(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();
    static Transform Row(StageManager stage, int i) => stage.AllocControl.ListPanel.transform.GetChild(i);
    /// <summary>
    /// Index 2 is the third configured age section; the tests treat its count as the workforce that
    /// must be allocated.
    /// </summary>
    static int Adults(TribeInfo tribe) => tribe.GetCount(ConfManager.Instance.SectionAges[2]);

    static void Type(StageManager stage, int row, string text)
    {
        InputField input = Row(stage, row).Find("Input").GetComponent<InputField>();
        input.text = text;
        // Setting text alone runs no handler; invoking onEndEdit makes the control check and clamp
        // the value as it would after real typing.
        input.onEndEdit.Invoke(text);
    }

    [Fact]
    public void DirectPromptLeadsToPoliciesAndAField()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        Fire(stage, "DirectPrompt");
        Assert.Contains("no direction", stage.PopupControl.ContentText.text);
        Answer(stage);
        Transform list = stage.PolicyControl.ListControl.transform;
        // Row 0 of the policy list is the direction row, and rows from 1 on are the single
        // policies.
        Assert.Equal("Direction: none", Text(list.GetChild(0), "Text2").text);

        // Elders "send off": 5 less food eaten.
        float food = tribe.GetUseFood();
        // Button2 on row 1 sets policy 1 to its second option, which lowers daily food use and
        // changes the row's caption.
        Press(list.GetChild(1).Find("Button2"));
        Assert.Equal(2, tribe.PolicyInfo.GetPolicy(1));
        Assert.Equal(food - 5, tribe.GetUseFood(), 3);
        Assert.Equal("Elders leave the camp each year.", Text(list.GetChild(1), "Text2").text);

        Press(list.GetChild(0).Find("Button"));
        // The fourth direction choice (index 3) gives Direct the value 4, so choice i maps to
        // value i+1; the chosen field then gets 2 from GetDirectAdd while others stay at 1.
        Press(stage.ActionControl.PolicyControl.DirectControl.ListControl.transform.GetChild(3));
        Assert.Equal(4, tribe.Direct.Value);
        Assert.Equal("Direction: crafting", Text(list.GetChild(0), "Text2").text);
        Assert.Equal(2, tribe.GetDirectAdd(4));
        Assert.Equal(1, tribe.GetDirectAdd(1));

        // Once a direction is set, a second DirectPrompt raises no popup at all.
        stage.PolicyControl.OnCloseClick();
        Engine.Step(3);
        Assert.False(stage.PopupControl.gameObject.activeSelf);
        Fire(stage, "DirectPrompt");
        Assert.False(stage.PopupControl.gameObject.activeSelf);
    }

    [Fact]
    public void AllocationKeepsEveryAdultAtWork()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        AllocControl alloc = stage.AllocControl;
        int total = Adults(tribe);
        stage.ActionControl.OnAllocClick();
        // Before any allocation the surplus equals every adult.
        Assert.Equal(total.ToString(), alloc.SurplusText.text);

        // The slider stops at the workforce; the others get only what is left.
        Row(stage, 0).Find("Slider").GetComponent<Slider>().value = total + 5;
        Assert.Equal(total.ToString(), Row(stage, 0).Find("Input").GetComponent<InputField>().text);
        Type(stage, 1, "3");
        Assert.Equal("0", Row(stage, 1).Find("Input").GetComponent<InputField>().text);
        // Reset clears every row; a negative entry is clamped to 0, and 10 in row 0 leaves total -
        // 10 unassigned.
        alloc.OnResetClick();
        Type(stage, 0, "-3");
        Assert.Equal("0", Row(stage, 0).Find("Input").GetComponent<InputField>().text);
        Type(stage, 0, "10");
        Assert.Equal((total - 10).ToString(), alloc.SurplusText.text);

        // Confirming with a surplus is refused: the form stays open, shows the prompt and writes
        // nothing to AllocInfo.
        alloc.OnConfirmClick();
        Assert.True(alloc.gameObject.activeSelf);
        Assert.Equal("Some people still have no work.", alloc.PromptText.text);
        Assert.Equal(0, tribe.AllocInfo.TotalCount);

        // Typing 99 in row 1 takes only the total - 10 still free, so the surplus reaches 0 and
        // confirm commits 10 to field 1 and the rest to field 2.
        Type(stage, 1, "99");
        Assert.Equal("0", alloc.SurplusText.text);
        alloc.OnConfirmClick();
        Assert.False(alloc.gameObject.activeSelf);
        Assert.Equal(10, tribe.AllocInfo.GetAlloc(1).Count);
        Assert.Equal(total - 10, tribe.AllocInfo.GetAlloc(2).Count);

        // Reopened: the refusal is gone and nobody is left over.
        stage.ActionControl.OnAllocClick();
        Assert.False(alloc.PromptText.gameObject.activeSelf);
        Assert.Equal("0", alloc.SurplusText.text);
        // The assist text lists each field's worker limit and daily speed.
        alloc.OnAssistClick();
        Assert.Equal("Limit and speed: farming 20/3, hunting 20/3.5, gathering 20/2.5, crafting 20/0, teaching 0/0.",
            alloc.AssistControl.ContentText.text);
    }

    [Fact]
    public void PromptsAndDeathsForceTheAllocation()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        AllocControl alloc = stage.AllocControl;
        int total = Adults(tribe);

        // An allocation reached from the prompt hides its close button, so only a full, confirmed
        // allocation ends it.
        Fire(stage, "AllocPrompt");
        Answer(stage);
        Assert.True(alloc.gameObject.activeSelf);
        Assert.False(alloc.CloseButton.gameObject.activeSelf);
        Type(stage, 0, total.ToString());
        alloc.OnConfirmClick();
        Engine.Step(3);
        Assert.False(stage.PopupControl.gameObject.activeSelf);

        // Three adults die: the work is rescaled to the living, at most the field's limit.
        EventInfo death = stage.EventManager.AllocEvent();
        death._name = "DeathPhysic";
        death._args["type"] = 2;
        death._args["count"] = 3;
        stage.EventManager.AppendEvent(death);
        stage.EventManager.Work();
        Engine.Advance(1);
        Answer(stage);
        Assert.Equal(total - 3, Adults(tribe));
        // The field's count is rescaled to the living and capped at 20; with 25 adults, 22 remain,
        // field 1 keeps 20 and the surplus shows 2.
        Assert.Equal(Math.Min(total - 3, 20), tribe.AllocInfo.GetAlloc(1).Count);
        Assert.True(alloc.gameObject.activeSelf);
        Assert.False(alloc.CloseButton.gameObject.activeSelf);
        Assert.Equal((total - 3 - Math.Min(total - 3, 20)).ToString(), alloc.SurplusText.text);
        // 99 in row 1 soaks up whatever the rescale left over, so confirm succeeds.
        Type(stage, 1, "99");
        alloc.OnConfirmClick();
        Engine.Step(3);

        // A teacher of study age opens teaching, and the allocation shows its row.
        tribe.FigureInfo.AddFigure(stage.TimeManager.CurrentYear - 12, 0, "Tala", 5, 5, 60);
        stage.EventManager.Work();
        Engine.Advance(1);
        // The announcement is the popup's last line, with full-width spaces trimmed.
        Assert.Equal("Tala knows the ways of teaching. That work is now open.", stage.PopupControl.ContentText.text.Split('\n').Last().Trim('　'));
        Answer(stage);
        // Row 4 is the teaching field, hidden until it opens.
        Assert.Equal("teaching：", Text(Row(stage, 4), "Text").text);
        Assert.True(Row(stage, 4).gameObject.activeSelf);
    }

    [Fact]
    public void AFieldOpensOnceWhenSeveralReachStudyAge()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        // Both figures are one year short of study age; putting the clock at month 12, day 31 lets
        // one Work age them together.
        int year = stage.TimeManager.CurrentYear, opened = 0;
        tribe.FigureInfo.AddFigure(year - 11, 0, "Tala", 5, 5, 60);
        tribe.FigureInfo.AddFigure(year - 11, 1, "Oru", 5, 5, 50);
        Assert.Equal(0, tribe.AllocInfo.GetAlloc(5).Open);
        tribe.FigureInfo.OnAllocOpen += id => opened++;
        stage.TimeManager.Init(year, 12, 31);
        stage.TimeManager.Work();
        // Field 5 must open exactly once and raise OnAllocOpen once, even though two figures
        // qualify on the same day.
        Assert.Equal(1, tribe.AllocInfo.GetAlloc(5).Open);
        Assert.Equal(1, opened);
    }

    [Fact]
    public void WorkBeyondTheFieldLimitGrowsNoFood()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        // 25 workers are capped at the field limit of 20, so food is 20 × 3 = 60; at 12 workers it
        // is 12 × 3 = 36.
        tribe.AllocInfo.GetAlloc(1).Count = 25;
        Assert.Equal(20 * 3, tribe.GetObtFood(), 3);
        tribe.AllocInfo.GetAlloc(1).Count = 12;
        Assert.Equal(12 * 3, tribe.GetObtFood(), 3);
    }

    [Fact]
    public void TechStudyAndFigureLists()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        // The two lowest-id skills are added in reverse order with different sources; the list
        // still shows techs[0] first.
        var techs = ConfManager.Instance.FieldTech1s.Values.OrderBy(t => t.id).Take(2).ToList();
        tribe.TechInfo.AddTech(techs[1].id, techs[1].field, SourceType.Study);
        tribe.TechInfo.AddTech(techs[0].id, techs[0].field, SourceType.Give);
        stage.ActionControl.OnTechClick();
        Transform list = stage.TechControl.ListControl.transform;
        Assert.Equal(techs[0].name, Text(list.GetChild(0), "Text1").text);
        Assert.Equal(ConfManager.Instance.FieldItems[techs[1].field].name, Text(list.GetChild(1), "Text2").text);
        Assert.False(stage.TechControl.EmptyText.gameObject.activeSelf);

        // The chief studies the next skill of his field: days left are the points missing over the daily speed.
        FigureData chief = tribe.FigureInfo.FigureDict.Values.First(f => f.Type == (int)FigureKind.Chief);
        FigureInfo figures = tribe.FigureInfo;
        FieldTech next = figures.GetStudyTech(chief.Fieldt);
        float speed = figures.GetStudySpeed(chief.Fieldt), point = figures.GetStudyPoint(chief.Fieldt);
        int expend = tribe.GetTechExpend(next);
        stage.ActionControl.OnStudyClick();
        Transform row = stage.ActionControl.StudyControl.ListControl.transform.GetChild(0);
        Assert.Equal(ConfManager.Instance.FieldItems[chief.Fieldt].name + ": " + next.name, Text(row, "Text1").text);
        // Days are the missing points over the daily speed, rounded up: cost 30, 12 points held
        // and speed 4 give ceil(18 / 4) = 5, shown as "Cost 5".
        Assert.Equal("Cost " + (int)Math.Ceiling((expend - point) / speed), Text(row, "Text2").text);

        stage.ActionControl.OnFigureClick();
        row = stage.ActionControl.FigureControl.ListControl.transform.GetChild(0);
        Assert.Equal(chief.Name, Text(row, "Text1").text);
        // Text3 is the age, taken as the current year minus the birth year.
        Assert.Equal((stage.TimeManager.CurrentYear - chief.Birth).ToString(), Text(row, "Text3").text);
    }

    [Fact]
    public void GoodsPeopleAndDetail()
    {
        StageManager stage = NewTribe();
        TribeInfo tribe = stage.TribeInfo;
        GoodsItem goods = ConfManager.Instance.GoodsItem1s.Values.First();
        tribe.GoodsInfo.AddGoods(goods.id, 0);
        ActionControl action = stage.ActionControl;
        action.OnGoodsClick();
        Assert.Equal(goods.name, Text(action.GoodsControl.ListControl.transform.GetChild(0), "Text1").text);

        // Every age is listed, elders too: the rows add up to the tribe.
        action.OnPeopleClick();
        PeopleControl people = action.PeopleControl;
        // The detail view shows every age row; the visible counts must sum to the whole tribe.
        people.OnDetailClick();
        int listed = Rows(people.ListControl.transform).Where(t => t.gameObject.activeSelf)
            .Sum(t => int.Parse(Text(t, "Text2").text));
        Assert.Equal(tribe.TotalCount, listed);
        Assert.Equal(tribe.TotalCount.ToString(), people.TCountText.text);

        action.OnDetailClick();
        Assert.Equal("Elk tribe", action.DetailControl.NameText.text);
        // The scale caption is the tribe level picked by the total head count.
        Assert.Equal(ConfManager.Instance.GetTribeLevel(tribe.TotalCount).name, action.DetailControl.ScaleText.text);
    }

    [Fact]
    public void HelpAndStatButtonsExplain()
    {
        StageManager stage = NewTribe();
        ActionControl action = stage.ActionControl;
        action.OnHelpClick();
        Transform list = action.HelpControl.ListControl.transform;
        // The help row is found by its title, not its position.
        Transform offer = Rows(list).First(t => Text(t, "Text1").text == "Offerings");
        Press(offer);
        Assert.StartsWith("Offerings by fortune:\nFortune 0 to 49: 2 offerings\nFortune 50 to 100: 3 offerings",
            action.AssistControl.ContentText.text);

        // Elders honored and strangers welcomed: each adds 0.05 repute a day.
        stage.TribeInfo.PolicyInfo.SetPolicy(2, 2);
        // The repute explanation uses the same AssistControl panel that the help entries fill.
        action.OnReputeClick();
        Assert.Equal("Repute", action.AssistControl.TitleText.text);
        Assert.Equal("Repute changes 0.1 a day.", action.AssistControl.ContentText.text);
    }
}
