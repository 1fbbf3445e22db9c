/*
 * Keeps achievement progress as per-stat counters plus the set of earned achievement ids, both
 * held in one AchievInfo. Init must run first: it builds a fresh AchievInfo and fills it from the
 * JSON that the game's DataManager returns, and every other method reads _info. Stat changes go
 * through SetStat, which earns items along each watching kind's chain once the counter reaches
 * their limit. Save writes the same structure back as JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Base;

// 成就管理
public class AchievManager
{
    private AchievInfo _info;
    private GameControl _control;
    public AchievManager(GameControl control)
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

    // 是否已经达成
    public bool IsDone(int id)
    {
        return _info.dones.Contains(id);
    }

    // 已达成成就的效果总和
    public float GetEffect(int id)
    {
        // Sums conf.GetEffect(id) over every earned item. Earned ids that are not in AchievItem1s
        // are skipped, and with nothing earned the result is 0.
        float sum = 0f;
        foreach (int key in _info.dones)
        {
            AchievItem conf;
            if (ConfManager.Instance.AchievItem1s.TryGetValue(key, out conf))
            {
                sum += conf.GetEffect(id);
            }
        }
        return sum;
    }

    // 累加统计
    public void AddStat(int stat, int n)
    {
        int value;
        // A stat never set reads as 0, so AddStat(3, 2) on a fresh save stores 2 and then runs the
        // achievement checks.
        _info.stats.TryGetValue(stat, out value);
        SetStat(stat, value + n);
    }

    // 设置统计
    public void SetStat(int stat, int value)
    {
        // The value is stored even when no kind watches this stat, so it is still saved.
        _info.stats[stat] = value;
        ConfManager conf_m = ConfManager.Instance;
        if (!conf_m.AchievKind2s.ContainsKey(stat))
        {
            return;
        }
        foreach (AchievKind kind in conf_m.AchievKind2s[stat])
        {
            if (kind.use == 0)
            {
                continue;
            }
            // Walk the chain from start past the earned items; each item reached by the stat is
            // earned and its next one is checked. An id not in the table (0) ends the chain.
            int id = kind.start;
            while (conf_m.AchievItem1s.ContainsKey(id))
            {
                AchievItem conf = conf_m.AchievItem1s[id];
                if (!_info.dones.Contains(id))
                {
                    // Example: a chain of 101 then 102, with limits 5 and 10. A value of 7 earns
                    // 101 and stops at 102. Items already earned are passed over without a limit
                    // check, so lowering a stat never removes one.
                    if (value < conf.limit)
                    {
                        break;
                    }
                    _info.dones.Add(id);
                }
                id = conf.next;
            }
        }
    }

    // 加载信息
    private void LoadInfo()
    {
        _info = new AchievInfo();
        // An error while reading or decoding is only logged, and a null save string skips
        // decoding. Either way the game goes on with whatever _info holds at that point.
        try
        {
            string json_str = _control.DataManager.LoadAchiev();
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
        _control.DataManager.SaveAchiev(MiniJson.jsonEncode(_info.Pack()));
    }

    // 成就信息
    private class AchievInfo
    {
        // 统计数值
        public Dictionary<int, int> stats;
        // 已经达成的
        public HashSet<int> dones;

        public AchievInfo()
        {
            stats = new Dictionary<int, int>();
            dones = new HashSet<int>();
        }

        // 初始化
        public void Init(Hashtable table)
        {
            // A missing key leaves that collection empty.
            if (table.ContainsKey("stats"))
            {
                HashCodeTool.Decode(table["stats"] as Hashtable, stats);
            }
            if (table.ContainsKey("dones"))
            {
                HashCodeTool.Decode(table["dones"] as ArrayList, dones);
            }
        }

        // 打包
        public Hashtable Pack()
        {
            // Pack writes the same stats and dones keys that Init reads back, so a saved table
            // loads again.
            Hashtable table = new Hashtable();
            table["stats"] = HashCodeTool.Encode(stats);
            table["dones"] = HashCodeTool.Encode(dones);
            return table;
        }
    }
}
