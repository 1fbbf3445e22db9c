/*
 * Shows a list of save slots and lets the player store the current tribe's result in an empty
 * slot, delete a stored one, or upload it to a server. The slot count comes from ActiveManager's
 * "save_count" value, and each slot number is used as the record's key in OnfileManager. In Show
 * mode an empty slot only says it is empty; in Save mode it offers a save button. OnHide drops
 * back to Show, so SetMode must be called before each save-mode opening. Saving or deleting
 * redraws just that row through the three-argument ShowItem instead of reloading the list.
 */
using UnityEngine;
using System;
using System.Text;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

/// 存档控制
public class OnfileControl : FormControl
{
    public Text PromptText;
    public ListControl ListControl;
    public AssistControl AssistControl;

    private string _save_desc;
    /// <summary>
    /// The mode starts as Show and is reset to Show on hide. SetMode returns this so the call can
    /// be chained.
    /// </summary>
    private OnfileMode _view_mode;

    /* 系统方法 */

    void Awake()
    {
        // The suffix is worked out once here, so it follows the game mode as it was when this
        // component woke.
        _save_desc = GetDesc();
        _view_mode = OnfileMode.Show;

        PromptText.gameObject.SetActive(false);
    }

    /* 模式方法 */

    public OnfileControl SetMode(OnfileMode mode)
    {
        _view_mode = mode;
        return this;
    }

    /* 响应方法 */

    /// 显示开始
    public void StartShow()
    {
        ListControl.LoadData(OnLoadData);
    }

    /// 关闭点击
    public void OnCloseClick()
    {
        Close();
    }

    /// 辅助点击
    public void OnAssistClick()
    {
        ActiveFunc func = ConfManager.Instance.ActiveFuncs["save_count"];

        AssistControl.Show();
        AssistControl.SetInfo("Onfile", func.normal_num);
    }

    /// 显示回调
    protected override void OnShow()
    {
        this.gameObject.SetActive(true);
    }

    /// 隐藏回调
    protected override void OnHide()
    {
        this.gameObject.SetActive(false);

        _view_mode = OnfileMode.Show;
    }

    /* 私有方法 */

    /// 描述获取
    private string GetDesc()
    {
        string desc = string.Empty;
        int mode = (int)GameControl.Instance.GameMode;

        ConfManager conf = ConfManager.Instance;
        // A mode with no ModeItems entry falls back to the "Tribe" text as its suffix.
        if (!conf.ModeItems.ContainsKey(mode))
        {
            return conf.ShowInfos["Tribe"];
        }

        return conf.ModeItems[mode].save;
    }

    /// 提示显示
    private void ShowPrompt(string msg)
    {
        PromptText.text = msg;
        PromptText.gameObject.SetActive(true);
    }

    /// 数据显示
    private void ShowData(ref int index, ref float height)
    {
        OnfileData data;
        ConfManager conf = ConfManager.Instance;

        int count = GameControl.Instance.ActiveManager.GetFuncInfo("save_count");
        // Slots are numbered from 1 to the count inclusive. An unused slot returns null from Get
        // and is drawn as empty.
        for (int i = 1; i <= count; i++)
        {
            data = GameControl.Instance.OnfileManager.Get(i);
            ShowItem(index, i, data, ref height);
            index++;
        }
    }

    /// 单项显示
    private void ShowItem(int index, int ident, OnfileData data, ref float height)
    {
        Transform trans = ListControl.GetChild(index, "Prefab/OnfileItem");
        ShowItem(ident, trans, data);

        trans.gameObject.SetActive(true);
        height += trans.GetComponent<RectTransform>().sizeDelta.y;
    }

    /// 项显示
    private void ShowItem(int ident, Transform form, OnfileData data)
    {
        GameObject name_text = form.Find("Text1").gameObject;
        GameObject desc_text = form.Find("Text2").gameObject;
        GameObject empty_text = form.Find("Text3").gameObject;

        GameObject upload_button = form.Find("Button1").gameObject;
        GameObject delete_button = form.Find("Button2").gameObject;
        GameObject save_button = form.Find("Button3").gameObject;

        Button button;
        // Null means an empty slot. Its texts and record buttons are hidden, and the mode decides
        // between the empty label and a save button.
        if (data == null)
        {
            name_text.SetActive(false);
            desc_text.SetActive(false);

            upload_button.SetActive(false);
            delete_button.SetActive(false);
            switch (_view_mode)
            {
            case OnfileMode.Show:
                empty_text.SetActive(true);
                save_button.SetActive(false);
                break;
            case OnfileMode.Save:
                empty_text.SetActive(false);
                save_button.SetActive(true);

                button = save_button.GetComponent<Button>();
                button.onClick.RemoveAllListeners();
                // The listener captures the slot number and the row, so HandleSave fills this
                // exact slot and redraws it in place.
                button.onClick.AddListener(() => {
                    HandleSave(ident, form);
                });
                break;
            }
        }
        else
        {
            name_text.SetActive(true);
            desc_text.SetActive(true);

            upload_button.SetActive(true);
            delete_button.SetActive(true);

            empty_text.SetActive(false);
            save_button.SetActive(false);

            // The stored name is followed by the mode suffix from GetDesc.
            name_text.GetComponent<Text>().text = data.Name + _save_desc;
            desc_text.GetComponent<Text>().text = string.Format(ConfManager.Instance.ShowInfos["OnfileDesc"],
                data.Count, data.Impact, data.Power
            );

            button = upload_button.GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            // Listeners are replaced on each redraw, so they act on the record this row currently
            // shows.
            button.onClick.AddListener(() => {
                HandleUpload(data);
            });

            button = delete_button.GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => {
                HandleDelete(ident, form, data);
            });
        }
    }

    /// 处理保存
    private void HandleSave(int ident, Transform form)
    {
        OnfileData item;
        ConfManager conf = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;
        OnfileManager manager = GameControl.Instance.OnfileManager;
        string data_name = info.Name.Value;
        int data_count = info.TotalCount;
        int data_impact = info.Timpact.Value;
        int data_power = info.Power.Intv;
        int save_count = GameControl.Instance.ActiveManager.GetFuncInfo("save_count");
        // The save is refused when any slot already holds a record with the same name, count,
        // impact and power, so the same result cannot be stored twice.
        for (int i = 1; i <= save_count; i++)
        {
            item = manager.Get(i);
            if (item != null && item.Name == data_name &&
                item.Count == data_count &&
                item.Impact == data_impact &&
                item.Power == data_power)
            {
                ShowPrompt(conf.ShowInfos["SaveError1"]);
                return ;
            }
        }

        // Save overwrites whatever the slot held and returns the new record, which then redraws
        // the row as filled.
        item = manager.Save(ident, data_name, data_count, data_impact, data_power);
        ShowItem(ident, form, item);

        // After storing, achievements and legends are saved and the current game is deleted
        // through DataManager.
        GameControl.Instance.AchievManager.Save();
        GameControl.Instance.LegendManager.Save();
        GameControl.Instance.DataManager.DeleteGame();
    }

    /// 处理上传
    private void HandleUpload(OnfileData data)
    {
        // Upload depends on InfoControl's CanSave flag. When the flag is false, the prompt is
        // shown and no request is sent.
        if (!InfoControl.Instance.CanSave)
        {
            ShowPrompt(ConfManager.Instance.ShowInfos["UploadError1"]);
            return ;
        }

        DoUpload(data);
    }

    /// 处理删除
    private void HandleDelete(int ident, Transform form, OnfileData data)
    {
        // The record is deleted by its own Ident, which equals the slot number because HandleSave
        // stores it under that key.
        GameControl.Instance.OnfileManager.Delete(data.Ident);
        ShowItem(ident, form, null);
    }

    /// 执行上传
    private void DoUpload(OnfileData data)
    {
        var builder = new StringBuilder();
        // The query carries the record fields, the game mode, a key made of the device code and
        // the slot number, an encoded time and the app version. Only the name goes through
        // EscapeURL.
        builder.Append(InfoControl.Instance.SaveUrl);
        builder.Append("?plat_id=");
        builder.Append(1);
        builder.Append("&chnl_id=");
        builder.Append(10002);
        builder.Append("&game_id=");
        builder.Append(10002);
        builder.Append("&mode=");
        builder.Append((int)GameControl.Instance.GameMode);
        builder.Append("&name=");
        builder.Append(WWW.EscapeURL(data.Name));
        builder.Append("&count=");
        builder.Append(data.Count);
        builder.Append("&impact=");
        builder.Append(data.Impact);
        builder.Append("&power=");
        builder.Append(data.Power);
        builder.Append("&key=");
        builder.Append(DeviceTool.UniqueCode());
        builder.Append("-");
        builder.Append(data.Ident);
        builder.Append("&time=");
        builder.Append(StageManager.Instance.TimeManager.EncodeTime());
        builder.Append("&version=");
        builder.Append(Application.version);

        NetworkTool.AsyncGet(this, builder.ToString(), OnUpload);
    }

    /* 回调方法 */

    void OnUpload(bool flag, string data)
    {
        // A false flag shows the UploadError2 text. Any success shows UploadError0, and the
        // response body is not read.
        if (!flag)
        {
            ShowPrompt(ConfManager.Instance.ShowInfos["UploadError2"]);
        }
        else
        {
            ShowPrompt(ConfManager.Instance.ShowInfos["UploadError0"]);
        }
    }

    void OnLoadData(ref int index, ref float height)
    {
        ShowData(ref index, ref height);
    }

}
