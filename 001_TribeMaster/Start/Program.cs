using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the game's scene from its classes, as the Unity scene did, then plays it on the console.
/// </summary>
public static class Program
{
    public static void Main()
    {
        BuildScene();
        StandIn.ConsoleHost.Run(Console.In, typeof(FormControl));
    }

    public static void BuildScene()
    {
        // The canvas: GameControl, its four panels (inactive until shown) and the channel's panel.
        GameObject canvas = Root("Canvas", typeof(CanvasScaler), typeof(GameControl));
        GameObject start = Add(canvas, "StartPanel", typeof(StartManager));
        Forms(start, typeof(AchievControl), typeof(LegendControl), typeof(VerifyControl));
        GameObject create = Add(canvas, "CreatePanel", typeof(CreateManager));
        Add(Add(create, "InfoPanel"), "DescText", typeof(Text));
        Row(create, "NamePanel", "NameInput", "PromptText");
        GameObject stage = Add(canvas, "StagePanel", typeof(StageManager));
        Add(Add(stage, "ActionControl", typeof(ActionControl)), "AdvertObj", typeof(ScaleAnimate));
        // Each form once, in drawing order: the event popup under the panels it opens, dialogs on top.
        GameObject show = Add(stage, "ShowPanel");
        Forms(show, typeof(PopupControl), typeof(AllocControl), typeof(PolicyControl), typeof(OfferControl),
            typeof(MarryControl), typeof(ChildControl), typeof(InheritControl), typeof(BattleControl), typeof(TechControl),
            typeof(StoryControl), typeof(FinishControl), typeof(HelpControl), typeof(GodfControl), typeof(ActiveControl),
            typeof(SocialControl), typeof(DetailControl), typeof(PeopleControl), typeof(GoodsControl), typeof(StudyControl),
            typeof(AchievControl), typeof(LegendControl), typeof(SetupControl), typeof(OnfileControl), typeof(RankControl),
            typeof(VersionControl), typeof(RecomControl), typeof(ResetControl), typeof(DirectControl),
            typeof(FigureControl), typeof(AssistControl), typeof(NoticeControl), typeof(VerifyControl));
        GameObject ending = Add(canvas, "EndingPanel", typeof(EndingManager));
        Forms(ending, typeof(OnfileControl), typeof(RankControl), typeof(AssistControl));
        GameObject hykb = Add(canvas, "HykbPanel", typeof(HykbControl));
        Forms(hykb, typeof(NoticeControl));
        foreach (GameObject panel in new[] { start, create, stage, ending })
            panel.SetActive(false);

        // The labels the code shows but never writes, with the fixed wording the scene gave them.
        Label(show.transform.Find("TechPanel").gameObject, "EmptyText", "No techs learned yet.");
        Label(show.transform.Find("GoodsPanel").gameObject, "EmptyText", "No goods yet.");
        Label(show.transform.Find("VersionPanel").gameObject, "PromptText", "This is the newest version.");
        Label(hykb, "RedeemEmpty", "Nothing to redeem.");
        Label(Add(hykb, "CoprPanel"), "Text", "Get the game from the partner's store: Go opens its page.");
        Label(Add(hykb, "VersPanel"), "Text", "A new version is out. Update the game to play on: Go opens its page.");

        // The rows that panels fill by index: the policy list's direction row, then one row per wife to marry,
        // per wife to bear a child, per field to work.
        Row(Add(show.transform.Find("PolicyPanel").gameObject, "ListControl", typeof(ListControl)), "DirectRow", "Text2", "Button");
        GameObject marry = Add(show.transform.Find("MarryPanel").gameObject, "ListPanel");
        GameObject child = Add(show.transform.Find("ChildPanel").gameObject, "ListPanel");
        // The child panel's field list lies in its ListForm, so hiding the form hides the list.
        Add(Add(show.transform.Find("ChildPanel").gameObject, "ListForm"), "ListControl", typeof(ListControl));
        GameObject alloc = Add(show.transform.Find("AllocPanel").gameObject, "ListPanel");
        for (int i = 1; i <= 6; i++)
        {
            Row(marry, "Row" + i, "Text1", "Text2", "Text3", "Toggle");
            Row(child, "Row" + i, "Text1", "Text2", "Text3", "Button");
            if (i <= 5)
                Row(alloc, "Row" + i, "Text", "Input", "Slider");
        }

        // The long-lived objects; the canvas wakes first, the channel handler (which looks the canvas up) last.
        GameObject[] roots =
        {
            canvas,
            Root("TaskService", typeof(TaskService)),
            Root("SoundControl", typeof(SoundControl)),
            Root("InfoControl", typeof(InfoControl)),
            Root("AdsControl", typeof(AdsControl), typeof(CallSigmob), typeof(CallTxgdt), typeof(CallAdmob)),
            Root("ShareControl", typeof(ShareControl)),
            Root("ProjControl", typeof(ProjControl)),
            Root("CallUmeng", typeof(CallUmeng)),
            Root("BasicSetup", typeof(BasicSetup)),
            Root("ChnlHandler", typeof(ChnlHandler)),
        };
        InfoControl info = roots[3].GetComponent<InfoControl>();
        info.CanPay = info.CanSave = info.CanFrm = info.CanRank = info.CanRcm = info.CanShr = info.CanUpd = true;
        info.FrmUrl = "https://forum.example/tribe";
        info.UpdUrl = "https://www.example.com/tribe";
        info.SaveUrl = "http://data.example:8080/game/save.php";
        info.VerNew = info.VerNow;
        info.QqGroup = "10002";
        roots[6].GetComponent<ProjControl>().ProjIcon = new Sprite(new Texture2D(64, 64, TextureFormat.RGB24, false));
        StandIn.Scene.Fill(typeof(FormControl), roots);
        foreach (GameObject root in roots)
            root.SetActive(true);
    }

    static GameObject Root(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(720, 1280);
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    static GameObject Add(GameObject parent, string name, params Type[] components)
    {
        GameObject go = Root(name, components);
        go.transform.SetParent(parent.transform);
        go.SetActive(true);
        return go;
    }

    static void Forms(GameObject parent, params Type[] forms)
    {
        foreach (Type type in forms)
            Add(parent, type.Name.Replace("Control", "Panel"), type).SetActive(false);
    }

    static void Label(GameObject parent, string name, string text)
    {
        Add(parent, name, typeof(Text)).GetComponent<Text>().text = text;
    }

    // A row and its widgets, each typed by its name (Text.., Input, Button, Toggle, Slider).
    static void Row(GameObject parent, string name, params string[] widgets)
    {
        GameObject row = Add(parent, name);
        ((RectTransform)row.transform).sizeDelta = new Vector2(600, 80);
        foreach (string widget in widgets)
            Add(row, widget, widget.StartsWith("Text") || widget.EndsWith("Text") ? typeof(Text)
                : widget.EndsWith("Input") ? typeof(InputField) : typeof(Button).Assembly.GetType("UnityEngine.UI." + widget));
    }
}
