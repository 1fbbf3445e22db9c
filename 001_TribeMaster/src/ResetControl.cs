/*
 * Restart dialog. It shows what a plain restart and an ad-backed restart each give, and starts the
 * reopen through StageManager.HandleReopen with the advert kind that applies. The ad path first
 * checks that AdsControl can show a rewarded ad, then acts on the ad's callback.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;

// 重开界面
public class ResetControl : FormControl
{
    public Text ContentText;
    public Text AdvertText;
    public Text PromptText;

    public void OnCloseClick()
    {
        Close();
    }

    // 直接重开
    public void OnResetClick()
    {
        Close();
        StageManager.Instance.HandleReopen((int)AdvertType.None);
    }

    // 广告重开
    public void OnAdvertClick()
    {
        if (!AdsControl.Instance.CanReward())
        {
            ShowPrompt(ConfManager.Instance.ShowInfos["OfferError1"]);
            return;
        }

        // The ad callback's name is ignored; only the advert type decides the outcome.
        AdsControl.Instance.ShowReward((name, type) => {
            Callback((int)type);
        });
    }

    protected override void OnShow()
    {
        base.OnShow();
        PromptText.gameObject.SetActive(false);
        // What each reopen gives: the plain one and the one after a rewarded ad.
        ContentText.text = GetDesc((int)AdvertType.None);
        AdvertText.text = GetDesc((int)AdvertType.Reward);
    }

    private string GetDesc(int ad_kind)
    {
        ConfManager conf_m = ConfManager.Instance;
        int level = GameControl.Instance.BornManager.GetLevel();
        // The BornItem key combines the born level and the advert kind's born column: level 3 with
        // born 2 reads BornItems[302]. The born value must stay below 100 for the keys of
        // different levels to stay distinct.
        BornItem conf = conf_m.BornItems[level * 100 + conf_m.AdvertKinds[ad_kind].born];
        // The ReopenVerify format takes the first two count values, then the first two talent
        // values.
        return string.Format(conf_m.ShowInfos["ReopenVerify"], conf.count[0], conf.count[1], conf.talent[0], conf.talent[1]);
    }

    // 显示提示
    private void ShowPrompt(string info)
    {
        PromptText.gameObject.SetActive(true);
        PromptText.text = info;
    }

    // 广告回调
    private void Callback(int ad_kind)
    {
        // A failed ad keeps the dialog open with a message; any other result reopens with its kind.
        if (ad_kind == (int)AdvertType.FAIL)
        {
            ShowPrompt(ConfManager.Instance.ShowInfos["OfferError2"]);
        }
        else
        {
            StartCoroutine(AysncHandle(ad_kind));
        }
    }

    // 异步处理
    private System.Collections.IEnumerator AysncHandle(int ad_kind)
    {
        // Closing and reopening run 0.1 s after the ad callback, in this component's coroutine,
        // not inside the callback itself.
        yield return new WaitForSeconds(0.1f);
        Close();
        StageManager.Instance.HandleReopen(ad_kind);
    }
}
