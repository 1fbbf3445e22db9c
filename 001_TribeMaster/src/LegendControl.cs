/*
 * Legend panel that lists every legend in LegendItem1s. Legends LegendManager has recorded as done
 * come first and the rest follow, each group in configuration order. A done row shows Text3 and
 * the others show Text2. Clicking a row opens InfoPanel with the count requirement and one line
 * per tech requirement. When the legend function guide is pending, the list saves it as seen and
 * slides the hint image from y 200 to y -200 over two seconds.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;

// 传说界面
public class LegendControl : GuideControl
{
    public Text TitleText;
    public Text ContentText;
    public GameObject InfoPanel;
    public ListControl ListControl;

    /// <summary>
    /// Hides the hint image just as GuideControl's Awake does.
    /// </summary>
    private void Awake()
    {
        GuideImage.gameObject.SetActive(false);
    }

    public void OnListCloseClick()
    {
        Close();
    }

    public void OnInfoCloseClick()
    {
        InfoPanel.SetActive(false);
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Hides any detail panel left open, so the list reopens without it.
        InfoPanel.SetActive(false);
        ListControl.LoadData(LoadItems);
    }

    private void ShowData(ref int index, ref float height)
    {
        ConfManager conf_m = ConfManager.Instance;
        LegendManager man_m = GameControl.Instance.LegendManager;

        // 先展示完成的
        foreach (LegendItem conf in conf_m.LegendItem1s)
        {
            // Two passes over the same list put done legends ahead of the others and keep
            // configuration order within each group. The index carries on across both passes.
            if (man_m.IsExist(conf.id))
            {
                ShowItem(index, conf, true, ref height);
                index++;
            }
        }
        // 展示未完成的
        foreach (LegendItem conf in conf_m.LegendItem1s)
        {
            if (!man_m.IsExist(conf.id))
            {
                ShowItem(index, conf, false, ref height);
                index++;
            }
        }

        // 引导判定
        GuideManager g_man = GameControl.Instance.GuideManager;
        // Saving right after the check means the slide plays only while no saved record of this
        // guide exists.
        if (g_man.CheckFunc("legend"))
        {
            g_man.SaveFunc("legend");
            StartMove(new Vector3(0, 200, 0), new Vector3(0, -200, 0), 2.0f);
        }
    }

    // 显示条目
    private void ShowItem(int index, LegendItem conf, bool flag, ref float height)
    {
        Transform trans = ListControl.GetChild(index, "Prefab/LegendItem");
        trans.Find("Text1").GetComponent<Text>().text = conf.name;
        if (flag)
        {
            trans.Find("Text2").gameObject.SetActive(false);
            trans.Find("Text3").gameObject.SetActive(true);
        }
        else
        {
            trans.Find("Text2").gameObject.SetActive(true);
            trans.Find("Text3").gameObject.SetActive(false);
        }

        Button button = trans.GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => {
            ShowInfo(conf);
        });
        trans.gameObject.SetActive(true);
        height += trans.GetComponent<RectTransform>().sizeDelta.y;
    }

    // 显示详细信息
    private void ShowInfo(LegendItem conf)
    {
        InfoPanel.SetActive(true);
        TitleText.text = conf.name;

        ConfManager conf_m = ConfManager.Instance;
        int tech_num = conf.tech_limit.Count;
        string count_str = conf_m.ShowInfos["LegendCDesc"];
        string tech_str = conf_m.ShowInfos["LegendTDesc"];
        StringBuilder string_b = new StringBuilder();
        string_b.Append(string.Format(count_str, conf.count_limit));
        string_b.Append("\n");
        for (int i = 0; i < tech_num;i++)
        {
            // Every tech line except the last ends with a newline, so the text ends without a
            // blank line. With no tech limits, the text is just the count line followed by a
            // newline.
            if (i < tech_num - 1)
            {
                string_b.Append(string.Format(tech_str, conf_m.FieldTech1s[conf.tech_limit[i]].name));
                string_b.Append("\n");
            }
            else
            {
                string_b.Append(string.Format(tech_str, conf_m.FieldTech1s[conf.tech_limit[i]].name));
            }
        }
        ContentText.text = string_b.ToString();
    }

    private void LoadItems(ref int index, ref float height)
    {
        ShowData(ref index, ref height);
    }
}
