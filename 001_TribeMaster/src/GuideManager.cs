/*
 * Records which function guides and mode guides the player has already seen, and stores both sets
 * in PlayerPrefs under GuideInfo. Init loads the saved sets. Before it runs both sets are empty,
 * so every enabled guide reports as unseen. CheckFunc and CheckMode return true only when the
 * guide exists in configuration, is open, and is not yet recorded. SaveFunc and SaveMode record a
 * guide and write the whole state back at once. Mode guides are keyed by the guide name in the
 * mode's configuration row, not by the mode number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TribeMaster.Conf;

// 引导管理
public class GuideManager
{
    private HashSet<string> _func_set;
    private HashSet<string> _mode_set;
    private GameControl _control;
    private const string _save_key = "GuideInfo";

    public GuideManager(GameControl control)
    {
        _control = control;
        _func_set = new HashSet<string>();
        _mode_set = new HashSet<string>();
    }

    // 初始化
    public void Init()
    {
        LoadInfo();
    }

    // 保存功能
    public void SaveFunc(string name)
    {
        // SaveFunc does not check configuration, so any name is stored. A duplicate name adds
        // nothing to the set, but the save still runs.
        _func_set.Add(name);
        SaveInfo();
    }

    // 保存模式
    public void SaveMode(int mode)
    {
        ConfManager conf_m = ConfManager.Instance;
        // Unknown modes, and modes whose guide name is missing from GuideModes, return without
        // saving. The open flag is not checked here.
        if (!conf_m.ModeItems.ContainsKey(mode))
        {
            return;
        }

        string guid = conf_m.ModeItems[mode].guide;
        if (!conf_m.GuideModes.ContainsKey(guid))
        {
            return;
        }

        _mode_set.Add(guid);
        SaveInfo();
    }

    // 检查功能
    public bool CheckFunc(string name)
    {
        ConfManager conf_m = ConfManager.Instance;
        // A guide that is missing from configuration, or whose open is 0, is never reported
        // whatever the saved state says.
        if (!conf_m.GuideFuncs.ContainsKey(name) || conf_m.GuideFuncs[name].open == 0)
        {
            return false;
        }

        return !_func_set.Contains(name);
    }

    // 检查模式
    public bool CheckMode(int mode)
    {
        ConfManager conf_m = ConfManager.Instance;
        if (!conf_m.ModeItems.ContainsKey(mode))
        {
            return false;
        }

        string guid = conf_m.ModeItems[mode].guide;
        if (!conf_m.GuideModes.ContainsKey(guid) || conf_m.GuideModes[guid].open == 0)
        {
            return false;
        }

        return !_mode_set.Contains(guid);
    }

    // 加载信息
    private void LoadInfo()
    {
        try
        {
            if (!PlayerPrefs.HasKey(_save_key))
            {
                return;
            }
            string json_str = PlayerPrefs.GetString(_save_key);
            // If the string does not decode to a Hashtable, both sets stay empty. A missing key
            // leaves only that set untouched.
            Hashtable table = MiniJson.jsonDecode(json_str) as Hashtable;
            if (table == null)
            {
                return;
            }
            if (table.ContainsKey("funcs"))
            {
                TribeMaster.Base.HashCodeTool.Decode(table["funcs"] as ArrayList, _func_set);
            }
            if (table.ContainsKey("modes"))
            {
                TribeMaster.Base.HashCodeTool.Decode(table["modes"] as ArrayList, _mode_set);
            }
        }
        catch(Exception e)
        {
            // Load errors are only logged. Whatever was decoded before the error stays, and
            // start-up continues.
            Debug.LogError(e.Message);
        }
    }

    // 保存信息
    private void SaveInfo()
    {
        try
        {
            Hashtable table = new Hashtable();
            // Both sets are written every time, so each save replaces the previous record in full.
            table["funcs"] = TribeMaster.Base.HashCodeTool.Encode(_func_set);
            table["modes"] = TribeMaster.Base.HashCodeTool.Encode(_mode_set);
            string json_str = MiniJson.jsonEncode(table);
            PlayerPrefs.SetString(_save_key, json_str);
            PlayerPrefs.Save();
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }
}
