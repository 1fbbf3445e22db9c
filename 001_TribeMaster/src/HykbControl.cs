using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

public class HykbControl : MonoBehaviour, 
    IChnlControl
{
    #region 属性变量

    // 版权面板

    public GameObject CoprPanel;

    // 版本面板

    public GameObject VersPanel;

    // 兑换面板

    public GameObject RedeemPanel;

    // 提示控制对象

    public NoticeControl NoticeControl;

    // 兑换返回文本

    public Text RedeemEmpty;

    // 兑换输入框

    public InputField RedeemInput;

    // 兑换遮蔽对象

    public GameObject RedeemShade;

    // 兑换列表对象

    public ListControl RedeemList;

    /**
     * 渠道处理对象
     */

    private IChnlHandler _chnl_handler;

    #endregion

    #region 方法函数

    /**
     * 初始化方法
     */

    void Awake()
    {
        // Starts with every sub-panel off so that CheckPanel lets the first Show through.
        ResetPanel();
    }

    /**
     * 点击前往按钮
     */

    public void OnGotoClick()
    {
        if(_chnl_handler != null && _chnl_handler.Manager != null)
        {
            Application.OpenURL(_chnl_handler.Manager.GameUrl);
        }
    }

    /**
     * 点击关闭按钮
     */

    public void OnCloseClick()
    {
        Hide();
    }

    /**
     * 点击获取按钮
     */

    public void OnObtainClick()
    {
        if(_chnl_handler != null && _chnl_handler.Manager != null)
        {
            Application.OpenURL(_chnl_handler.Manager.RedeemUrl);
        }
    }

    /**
     * 点击兑换按钮
     */

    public void OnRedeemClick()
    {
        RedeemShade.SetActive(true);
        // Needs SetHandler to have been called. The shade is removed only in OnCodeCheck.
        _chnl_handler.Manager.CodeCheck(RedeemInput.text, OnCodeCheck);
    }

    /**
     * 隐藏面板
     */

    public void Hide()
    {
        gameObject.SetActive(false);
        // Resetting after hiding lets the next Show call pass CheckPanel.
        ResetPanel();
    }

    /**
     * 显示版权
     */

    public void ShowCopr()
    {
        if (CheckPanel())
            return;
        gameObject.SetActive(true);
        CoprPanel.SetActive(true);
    }

    /**
     * 显示版本
     */

    public void ShowVers()
    {
        if (CheckPanel())
            return;
        gameObject.SetActive(true);
        VersPanel.SetActive(true);
    }

    /**
     * 显示兑换
     */

    public void ShowRedeem()
    {
        if (CheckPanel())
            return;
        gameObject.SetActive(true);
        RedeemPanel.SetActive(true);
        RedeemList.LoadData(ShowRedeemData);
    }

    /**
     * 设置处理对象
     */

    public void SetHandler(IChnlHandler handler)
    {
        _chnl_handler = handler;
    }

    /**
     * 重置面板
     */

    private void ResetPanel()
    {
        CoprPanel.SetActive(false);
        VersPanel.SetActive(false);
        RedeemPanel.SetActive(false);
    }

    /**
     * 检测面板
     */

    private bool CheckPanel()
    {
        // True while any sub-panel is open; the Show methods then return without switching.
        return CoprPanel.activeSelf || VersPanel.activeSelf || RedeemPanel.activeSelf;
    }

    /**
     * 显示兑换数据
     */

    private void ShowRedeemData(ref int index, ref float height)
    {
        foreach (HykbRedeem conf in ConfManager.Instance.HykbRedeems.Values)
        {
            // Only kinds the manager reports as redeemable are listed. If none are, the empty text
            // is shown.
            if (_chnl_handler.Manager.IsRedeem(conf.kind))
            {
                ShowRedeemItem(index, conf, ref height);
                ++index;
            }
        }
        RedeemEmpty.gameObject.SetActive(index == 0);
    }

    /**
     * 显示兑换项目
     */

    private void ShowRedeemItem(int index, HykbRedeem conf, ref float height)
    {
        Transform child = RedeemList.GetChild(index, "Prefab/HykbRItem");
        ConfManager confm = ConfManager.Instance;
        child.Find("Text1").GetComponent<Text>().text = conf.name;
        child.Find("Text2").GetComponent<Text>().text = conf.desc;
        child.gameObject.SetActive(true);
        height += child.GetComponent<RectTransform>().sizeDelta.y;
    }

    /**
     * 检测兑换码回调
     */

    private void OnCodeCheck(bool flag, int kind, string msg)
    {
        // The shade is hidden first, on success and failure alike.
        RedeemShade.SetActive(false);
        ConfManager conf = ConfManager.Instance;
        if (flag)
        {
            string asset_info = conf.ShowInfos["AssetDesc"];
            // Header line; one line is appended below it for each granted goods item.
            string assets_info = conf.ShowInfos["ObtainDesc"];
            // kind must be a key of HykbRedeems.
            HykbRedeem redeem = ConfManager.Instance.HykbRedeems[kind];
            // With no stage loaded, the goods are only described; they are not added or saved.
            if (null != StageManager.Instance)
            {
                TribeInfo info = StageManager.Instance.TribeInfo;
                foreach (int goods_id in redeem.goods)
                {
                    info.GoodsInfo.AddGoods(goods_id, 0f);
                    GoodsItem goods = conf.GoodsItem1s[goods_id];
                    assets_info += ("\n" + string.Format(asset_info, goods.name, goods.desc));
                }
                StageManager.Instance.SaveData();
            }
            else
            {
                foreach(int goods_id in redeem.goods)
                {
                    GoodsItem goods = conf.GoodsItem1s[goods_id];
                    assets_info += ("\n" + string.Format(asset_info, goods.name, goods.desc));
                }
            }
            // When the notice closes, the list reloads so that it reflects the manager's current
            // redeem state.
            NoticeControl.Show(() =>
            {
                RedeemList.LoadData(ShowRedeemData);
            });
            NoticeControl.SetTitle(conf.ShowInfos["RedeemTitle"]);
            NoticeControl.SetContent(msg + "\n" + assets_info);
        }
        else
        {
            NoticeControl.Show(null);
            NoticeControl.SetTitle(conf.ShowInfos["RedeemTitle"]);
            NoticeControl.SetContent(msg);
        }
    }

    #endregion
}
