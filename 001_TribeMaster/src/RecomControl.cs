/*
 * Game recommendation panel. Awake reads the list once, as a JSON array, from the recom text
 * resource. Each showing rebuilds one row per entry with the game's name. Showing a row and
 * clicking it are both reported through CallUmeng, and a click opens the entry's link.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// 推荐界面
public class RecomControl : FormControl
{
    public ListControl ListControl;

    private ArrayList _games;

    void Awake()
    {
        // Each game: id (reported to analytics), name and link.
        _games = MiniJson.jsonDecode(Resources.Load<TextAsset>("recom").text) as ArrayList;
    }

    public void OnCloseClick()
    {
        Close();
    }

    protected override void OnShow()
    {
        base.OnShow();
        ListControl.LoadData(LoadItems);
    }

    private void LoadItems(ref int index, ref float height)
    {
        foreach (Hashtable game in _games)
        {
            ShowItem(index, game, ref height);
            index++;
        }
    }

    // 显示游戏
    private void ShowItem(int index, Hashtable game, ref float height)
    {
        // The id is parsed from its string form, so both a numeric id and a string id in the JSON
        // work.
        int id = int.Parse(game["id"].ToString());
        string url = game["url"].ToString();
        Transform trans = ListControl.GetChild(index, "Prefab/RecomItem");
        trans.Find("Text1").GetComponent<Text>().text = game["name"].ToString();
        trans.gameObject.SetActive(true);

        Button button = trans.GetComponent<Button>();
        // Rows are reused between showings, so the old listeners are removed first. Without this,
        // one click would fire once for each earlier showing.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => {
            CallUmeng.Instance.RcClick(id);
            Application.OpenURL(url);
        });
        // RcShow is reported each time the panel is shown, once per row.
        CallUmeng.Instance.RcShow(id);
        height += trans.GetComponent<RectTransform>().sizeDelta.y;
    }
}
