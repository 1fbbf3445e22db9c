/*
 * Checks the fortune ads, the activation code, the event ad choice and the share reward of a fresh
 * story game. Each test rebuilds the scene through Stage, which resets StandIn.Engine and
 * StandIn.Android, passes the creation screen with the name Oak and steps frames until the stage
 * is up. Rewards are checked on TribeInfo.Fortune against the configured amounts. Ad results
 * arrive in one of two ways: by advancing game time, or by calling the CallTxgdt component
 * directly, so that the panel's state after the reply is what gets tested.
 */
using TribeMaster.Conf;
using TribeMaster.Event;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
    // The start's scene on a fresh device, on the stage of a new story game.
    private static StageManager Stage()
    {
        // Both StandIn classes are reset before the scene is built, so ad slots used up by an
        // earlier test do not carry over; the closed-ad test relies on this when it uses up slots
        // on purpose.
        StandIn.Engine.Reset();
        StandIn.Android.Reset();
        Program.BuildScene();
        StandIn.Engine.Step(3);
        GameControl.Instance.SetMode(GameMode.Story);
        GameControl.Instance.ChangeView(GameView.Create, 0);
        CreateManager.Instance.OnSkipClick();
        CreateManager.Instance.NameInput.text = "Oak";
        CreateManager.Instance.OnJoinClick();
        StandIn.Engine.Step(3);
        return StageManager.Instance;
    }

    [Fact]
    public void FortuneAdsGrantTheKindTheirWrapperReports()
    {
        StageManager stage = Stage();
        GodfControl godf = stage.ActionControl.GodfControl;
        var kinds = ConfManager.Instance.AdvertKinds;
        int before = stage.TribeInfo.Fortune.Value;

        godf.Show();
        godf.OnSmaClick();
        // Half a second of game time passes before the fortune is read. The small button is
        // expected to pay the fortune of AdvertKinds index 3.
        StandIn.Engine.Advance(0.5f);
        Assert.Equal(before + kinds[3].fortune, stage.TribeInfo.Fortune.Value);
        // A granted reward closes the panel.
        Assert.False(godf.gameObject.activeSelf);

        godf.Show();
        godf.OnBigClick();
        StandIn.Engine.Advance(0.5f);
        // The big button pays AdvertKinds index 4 on top of the first reward, so both amounts are
        // added to the starting fortune.
        Assert.Equal(before + kinds[3].fortune + kinds[4].fortune, stage.TribeInfo.Fortune.Value);
    }

    [Fact]
    public void AdClosedBeforeItsRewardFailsAndKeepsThePanelOpen()
    {
        StageManager stage = Stage();
        GodfControl godf = stage.ActionControl.GodfControl;
        int before = stage.TribeInfo.Fortune.Value;
        // Sigmob's and Admob's videos are used up, so GDT serves; the player closes it before the end.
        StandIn.Android.Slot("sigmob.YOUR_SIGMOB_REWARD_ID").Show(() => { });
        // Showing a slot with an empty callback plays its video once, which is what uses that slot
        // up.
        StandIn.Android.Slot("admob.rewardedVideo").Show(() => { });

        godf.Show();
        godf.OnBigClick();
        // VideoBack("onADClose") on the CallTxgdt component of the AdsControl object delivers the
        // close message that the big-ad request is waiting for.
        GameObject.Find("AdsControl").GetComponent<CallTxgdt>().VideoBack("onADClose");
        StandIn.Engine.Advance(0.5f);

        // After a failed ad the panel stays open with GodfError2, and the fortune is unchanged.
        Assert.True(godf.gameObject.activeSelf);
        Assert.Equal(ConfManager.Instance.ShowInfos["GodfError2"], godf.PromptText.text);
        Assert.Equal(before, stage.TribeInfo.Fortune.Value);
    }

    [Fact]
    public void EventAdChoiceAppliesTheOfferOutcome()
    {
        StageManager stage = Stage();
        // The NaturalHit event is built by hand with id 1 and count 2 and worked at once, so its
        // popup opens without a day passing.
        EventInfo hit = stage.EventManager.AllocEvent();
        hit._name = "NaturalHit";
        hit._args["id"] = 1;
        hit._args["count"] = 2;
        stage.EventManager.AppendEvent(hit);
        stage.EventManager.Work();
        StandIn.Engine.Step(3);

        // The second active button is pressed as the ad choice. The notice must then carry popup1
        // of the first entry under key 2 of NaturalHit's outcomes.
        stage.PopupControl.ListControl.gameObject.GetComponentsInChildren<Button>(false)[1].onClick.Invoke();
        StandIn.Engine.Step(3);

        Assert.True(stage.NoticeControl.gameObject.activeSelf);
        Assert.Equal(ConfManager.Instance.EventBacks["NaturalHit"][2][0].popup1, stage.NoticeControl.ContentText.text);
    }

    [Fact]
    public void WrongOrEmptyActivationCodeIsRefusedAndStaysUnpaid()
    {
        StageManager stage = Stage();
        ActiveControl active = stage.ActionControl.ActiveControl;
        var infos = ConfManager.Instance.ShowInfos;
        stage.ActionControl.OnActiveClick();

        // An empty code gets ActiveError1 and any non-empty wrong code gets ActiveError2; the
        // panel stays open after each attempt.
        foreach (string code in new[] { "12345678", "ADVERT", "" })
        {
            active.ActiveInput.text = code;
            active.OnADRPayClick();
            Assert.Equal(infos[code == "" ? "ActiveError1" : "ActiveError2"], active.ADRPromptText.text);
        }

        Assert.False(GameControl.Instance.ActiveManager.IsActive(ActiveType.Advert));
        Assert.True(active.ADRActivePanel.activeSelf);
        // The Advert item's PlayerPrefs key must stay absent too, not only the in-memory
        // activation state.
        Assert.False(PlayerPrefs.HasKey(ConfManager.Instance.ActiveItems[(int)ActiveType.Advert].key));
    }

    [Fact]
    public void ShareRewardIsGrantedOnce()
    {
        StageManager stage = Stage();
        int before = stage.TribeInfo.Fortune.Value;

        stage.ActionControl.OnShareClick();
        // The first notice is acknowledged so that the later clicks can be checked for a second
        // notice.
        stage.ActionControl.NoticeControl.OnOKClick();
        StandIn.Engine.Step(2);
        stage.ActionControl.OnShareClick();
        StandIn.Engine.Step(2);
        stage.FinishControl.OnShareClick();
        StandIn.Engine.Step(2);

        // Neither the second share from the action panel nor the share from the finish panel
        // reopens the notice or pays again. The fortune rose by ShareFortune exactly once, and
        // Share is set.
        Assert.False(stage.ActionControl.NoticeControl.gameObject.activeSelf);
        Assert.True(stage.TribeInfo.Share.Value);
        Assert.Equal(before + ConfManager.Instance.GlobalInfos["ShareFortune"], stage.TribeInfo.Fortune.Value);
    }
}
