/*
 * Keeps the set of legend ids already achieved and picks which legend the tribe currently earns.
 * Init loads that set as JSON through DataManager. It must run before IsExist or CalcLegend, which
 * read the set and would otherwise hit a null _info. Save writes the set back. CalcLegend walks
 * LegendItem1s in order; a legend qualifies when TotalCount reaches its count limit and every
 * required tech exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Base;
using TribeMaster.Data;

// 传说管理
public class LegendManager
{
    private LegendInfo _info;
    private GameControl _control;
    public LegendManager(GameControl control)
    {
        _info = null;
        _control = control;
    }

    // 初始化
    public void Init()
    {
        LoadInfo();
    }

    // 结束保存
    public void Save()
    {
        SaveInfo();
    }

    // 是否存在当前传说
    public bool IsExist(int id)
    {
        return _info.dones.Contains(id);
    }

    // 查找传说
    public LegendItem CalcLegend(TribeInfo info)
    {
        bool temp = true;
        LegendItem first_done = null;

        int total = info.TotalCount;

        foreach (LegendItem conf in ConfManager.Instance.LegendItem1s)
        {
            // A legend is skipped only when count_limit exceeds the total; a limit equal to the
            // total qualifies.
            if (conf.count_limit > total)
            {
                continue;
            }

            temp = true;
            // An empty tech_limit leaves temp true, so only the count matters.
            foreach (int key in conf.tech_limit)
            {
                if (!info.TechInfo.IsExist(key))
                {
                    temp = false;
                    break;
                }
            }

            if (temp)
            {
                // The first qualifying legend not yet done is added to dones and returned at once.
                // Otherwise the earliest qualifying done legend is returned, or null if none
                // qualifies. Example: with A done and B new, both qualifying, the first call
                // records and returns B, and the next call returns A.
                if (!_info.dones.Contains(conf.id))
                {
                    _info.dones.Add(conf.id);
                    return conf;
                }
                else
                {
                    if (first_done == null)
                    {
                        first_done = conf;
                    }
                }
            }
        }

        return first_done;
    }

    // 加载信息
    private void LoadInfo()
    {
        // A fresh empty set is made before reading, so a missing or undecodable save leaves no
        // legends done rather than a null set.
        _info = new LegendInfo();
        try
        {
            string json_str = _control.DataManager.LoadLegend();
            if (json_str != null)
            {
                Hashtable table = MiniJson.jsonDecode(json_str) as Hashtable;
                if (table != null)
                {
                    _info.Init(table);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    // 保存信息
    private void SaveInfo()
    {
        _control.DataManager.SaveLegend(MiniJson.jsonEncode(_info.Pack()));
    }

    // 传说信息
    private class LegendInfo
    {
        // 已经完成的
        public HashSet<int> dones;

        public LegendInfo()
        {
            dones = new HashSet<int>();
        }

        // 初始化
        public void Init(Hashtable table)
        {
            if (table == null)
            {
                return;
            }
            if (table.ContainsKey("dones"))
            {
                // Decoding adds into the dones set created by the constructor.
                HashCodeTool.Decode(table["dones"] as ArrayList, dones);
            }
        }

        // 打包
        public Hashtable Pack()
        {
            Hashtable table = new Hashtable();
            table["dones"] = HashCodeTool.Encode(dones);
            return table;
        }
    }
}
