/*
 * Panel that lets the player watch an interstitial or a rewarded ad in exchange for fortune. Each
 * button first asks AdsControl whether that ad can play, and shows the GodfError1 prompt if it
 * cannot. Both ads report back through Callback with the ad type the ad layer returns. A FAIL type
 * shows GodfError2. Any other type starts a coroutine that closes the panel, adds the fortune of
 * the AdvertKinds row indexed by that type, and then calls the tribe's Godf.Update with false.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

// 圣光
public class GodfControl : FormControl
{
    public Text ContentText;
    public Text PromptText;

    public void OnCloseClick()
    {
        Close();
    }

    // 插屏广告
    public void OnSmaClick()
    {
        if (!AdsControl.Instance.CanInsert())
        {
            ShowPrompt(ConfManager.Instance.ShowInfos["GodfError1"]);
            return;
        }

        // The ad type given to the callback is cast to int. That one value picks FAIL handling and
        // also indexes AdvertKinds in AysncHandle.
        AdsControl.Instance.ShowInsert((name, type) => {
            Callback((int)type);
        });
    }

    // 奖励广告
    public void OnBigClick()
    {
        if (!AdsControl.Instance.CanReward())
        {
            ShowPrompt(ConfManager.Instance.ShowInfos["GodfError1"]);
            return;
        }

        AdsControl.Instance.ShowReward((name, type) => {
            Callback((int)type);
        });
    }

    protected override void OnShow()
    {
        this.gameObject.SetActive(true);
        // Hides any prompt left over from an earlier opening before the description is rebuilt.
        PromptText.gameObject.SetActive(false);
        ShowData();
    }

    protected override void OnHide()
    {
        this.gameObject.SetActive(false);
    }

    private void ShowData()
    {
        // GodfDesc is filled with four values in this order: interstitial fortune, reward fortune,
        // the tribe's current fortune, and its maximum.
        ConfManager conf_m = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;
        // The interstitial and reward rows are read here only to show the fortune each ad would
        // grant; the grant itself indexes by the returned ad type.
        AdvertKind conf_s = conf_m.AdvertKinds[(int)AdvertType.Insert];
        AdvertKind conf_b = conf_m.AdvertKinds[(int)AdvertType.Reward];

        // 描述
        ContentText.text = string.Format(conf_m.ShowInfos["GodfDesc"], conf_s.fortune, conf_b.fortune, info.Fortune.Value, info.Fortune.Max);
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
        if (ad_kind == (int)AdvertType.FAIL)
        {
            ShowPrompt(ConfManager.Instance.ShowInfos["GodfError2"]);
        }
        else
        {
            StartCoroutine(AysncHandle(ad_kind));
        }        
    }

    // 异步处理
    private System.Collections.IEnumerator AysncHandle(int ad_kind)
    {
        // The short wait moves the grant out of the ad callback and onto a later frame. The panel
        // is closed before fortune changes.
        yield return new WaitForSeconds(0.1f);
        Close();
        AdvertKind conf = ConfManager.Instance.AdvertKinds[ad_kind];
        TribeInfo info = StageManager.Instance.TribeInfo;
        info.Fortune.Change(conf.fortune);
        info.Godf.Update(false);
    }
}
