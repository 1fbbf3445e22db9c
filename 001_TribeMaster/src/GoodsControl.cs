/*
 * Lists the goods the tribe holds. OnShow hands LoadItems to ListControl.LoadData, which passes in
 * a row index and an accumulated height by reference. ShowData walks GoodsSet and fills one row
 * for each id that has a GoodsItem1s entry, adding that row's height. EmptyText is shown only when
 * the index is still zero after the walk.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

// 货币界面
public class GoodsControl : FormControl
{
    public Text EmptyText;
    public ListControl ListControl;

    public void OnCloseClick()
    {
        Close();
    }

    protected override void OnShow()
    {
        base.OnShow();
        ListControl.LoadData(LoadItems);
    }

    private void ShowData(ref int index, ref float height)
    {
        ConfManager confm = ConfManager.Instance;
        GoodsItem conf;

        foreach (int key in StageManager.Instance.TribeInfo.GoodsInfo.GoodsSet)
        {
            // An id with no GoodsItem1s entry is skipped and takes no index, so the filled rows
            // stay contiguous.
            if (confm.GoodsItem1s.ContainsKey(key))
            {
                conf = confm.GoodsItem1s[key];
                ShowItem(index, conf, ref height);
                index++;
            }
        }
        if (index == 0)
        {
            EmptyText.gameObject.SetActive(true);
        }
        else
        {
            EmptyText.gameObject.SetActive(false);
        }
    }

    // 显示记录
    private void ShowItem(int index, TribeMaster.Conf.GoodsItem conf, ref float height)
    {
        Transform trans = ListControl.GetChild(index, "Prefab/GoodsItem");
        // 名称
        trans.Find("Text1").GetComponent<Text>().text = conf.name;
        // 描述
        trans.Find("Text2").GetComponent<Text>().text = conf.desc;
        trans.gameObject.SetActive(true);
        // Each row's sizeDelta.y is added to height, which goes back to the caller through the ref
        // parameter.
        height += trans.GetComponent<RectTransform>().sizeDelta.y;
    }

    private void LoadItems(ref int index, ref float height)
    {
        ShowData(ref index, ref height);
    }
}
