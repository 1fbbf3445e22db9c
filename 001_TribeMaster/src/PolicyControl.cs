/*
 * Shows the tribe's policies, each with up to three option buttons, plus a first row that shows
 * the current direction and opens DirectControl to change it. ShowData fills the direction row,
 * then one row for each PolicyItem2s entry. It records each row's button images in _image_dict so
 * that a click can reset the row's other buttons. Clicking an option stores it in PolicyInfo and
 * recolours the row. DirectControl is given OnShow, which reloads the whole list. When
 * GuideManager's "policy" check passes, the check is saved and a guide movement starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;

/// 国策控制
public class PolicyControl : GuideControl
{
    public ListControl ListControl;
    public DirectControl DirectControl;
    public Color ChooseColor;
    public Color NormalColor;

    /// <summary>
    /// Maps each policy id to its button images in Button1 to Button3 order, and is rebuilt on each
    /// load.
    /// </summary>
    private Dictionary<int, List<Image>> _image_dict;

    /* 系统方法 */

    private void Awake()
    {
        _image_dict = new Dictionary<int, List<Image>>();
        GuideImage.gameObject.SetActive(false);
    }

    /* 响应方法 */

    /// 关闭点击
    public void OnCloseClick()
    {
        Close();
    }

    /// 窗口显示
    protected override void OnShow()
    {
        base.OnShow();
        ListControl.LoadData(OnLoadData);
    }

    /* 私有方法 */

    /// 数据显示
    private void ShowData(ref int index, ref float height)
    {
        _image_dict.Clear();

        // The direction row is always the first child. It is a fixed row, not a pooled prefab,
        // which is why ShowDirect uses transform.GetChild.
        ShowDirect(index, ref height);
        index++;

        ConfManager conf = ConfManager.Instance;
        foreach (var item in conf.PolicyItem2s)
        {
            ShowItem(index, item, ref height);
            index++;
        }

        GuideManager manager = GameControl.Instance.GuideManager;
        if (manager.CheckFunc("policy"))
        {
            manager.SaveFunc("policy");
            StartMove(new Vector3(0, 200, 0), new Vector3(0, -200, 0), 2);
        }
    }

    /// 方向显示
    private void ShowDirect(int index, ref float height)
    {
        ConfManager conf = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;
        Transform trans = ListControl.transform.GetChild(index);
        Text text = trans.Find("Text2").GetComponent<Text>();

        string desc = conf.ShowInfos["DirectDesc"];
        // A direction value with no FieldItems entry shows the "NoneDesc" text in the same format.
        if (conf.FieldItems.ContainsKey(info.Direct.Value))
        {
            text.text = string.Format(desc, conf.FieldItems[info.Direct.Value].name);
        }
        else
        {
            text.text = string.Format(desc, conf.ShowInfos["NoneDesc"]);
        }

        Button button = trans.Find("Button").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(OnChoseClick);

        trans.gameObject.SetActive(true);
        height += trans.GetComponent<RectTransform>().sizeDelta.y;
    }

    /// 单项显示
    private void ShowItem(int index, PolicyItem conf, ref float height)
    {
        _image_dict[conf.id] = new List<Image>();

        Transform trans = ListControl.GetChild(index, "Prefab/PolicyItem");
        trans.Find("Text1").GetComponent<Text>().text = conf.name;

        int choose_value = StageManager.Instance.TribeInfo.PolicyInfo.GetPolicy(conf.id);
        Dictionary<int, PolicyOpt> conf_opts = ConfManager.Instance.PolicyOpts[conf.id];
        Text info_text = trans.Find("Text2").GetComponent<Text>();
        Button button;
        Transform button_trans;
        // Buttons 1 to 3 match option keys 1 to 3. A missing key hides its button, but its image
        // is still listed so that OnOptClick resets all three.
        for (int i = 1; i < 4; i++)
        {
            button_trans = trans.Find("Button" + i);
            button = button_trans.GetComponent<Button>();
            Image button_image = button_trans.GetComponent<Image>();
            if (!conf_opts.ContainsKey(i))
            {
                button.gameObject.SetActive(false);
                _image_dict[conf.id].Add(button_image);
                continue ;
            }

            PolicyOpt opt_conf = conf_opts[i];
            button.gameObject.SetActive(true);
            button.onClick.RemoveAllListeners();
            // button_image and opt_conf are declared inside the loop body, so each listener holds
            // its own option and image rather than the last iteration's.
            button.onClick.AddListener(() => {
                OnOptClick(conf.id, opt_conf, info_text, button_image);
            });

            button_trans.GetChild(0).GetComponent<Text>().text = opt_conf.name;
            // The option equal to the stored choice is highlighted, and its description is shown.
            if (i == choose_value)
            {
                button_image.color = ChooseColor;
                info_text.text = opt_conf.desc;
            }
            else
            {
                button_image.color = NormalColor;
            }

            _image_dict[conf.id].Add(button_image);
        }

        trans.gameObject.SetActive(true);
        height += trans.GetComponent<RectTransform>().sizeDelta.y;
    }

    /// 选择点击
    private void OnChoseClick()
    {
        // OnShow is passed as the callback, so the list, including the direction text, is rebuilt
        // when DirectControl calls it.
        DirectControl.Show(OnShow);
    }

    /// 选项点击
    private void OnOptClick(int id, PolicyOpt conf, Text text, Image button_image)
    {
        // All images of the row are reset first and then only the clicked one gets ChooseColor, so
        // exactly one stays highlighted.
        foreach (var image in _image_dict[id])
        {
            image.color = NormalColor;
        }

        TribeInfo info = StageManager.Instance.TribeInfo;
        info.PolicyInfo.SetPolicy(id, conf.opt);

        text.text = conf.desc;
        button_image.color = ChooseColor;
    }

    /* 回调方法 */

    void OnLoadData(ref int index, ref float height)
    {
        ShowData(ref index, ref height);
    }

}
