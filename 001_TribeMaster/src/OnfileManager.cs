/*
 * Keeps every stored save record in memory, keyed by slot number, and mirrors the whole set to
 * DataManager as JSON. Init must run before Get, Save or Delete, because the record holder stays
 * null until LoadInfo. Each Save or Delete rewrites the full collection, and Get returns null for
 * a slot with no record.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Tool;

/// 存档管理
public class OnfileManager
{
	private OnfileInfo _info;
    private GameControl _control;

    /* 系统方法 */

	public OnfileManager(GameControl control)
	{
        _info = null;
        _control = control;
	}

    /* 控制方法 */

    /// 初始化
	public void Init()
	{
		LoadInfo();
	}

    /// 删除
    public void Delete(int ident)
    {
        // Removing a slot that has no record changes nothing, but the collection is still written
        // back.
        _info.datas.Remove(ident);
        SaveInfo();
    }

    /// 保存
    public OnfileData Save(int ident, string name, int count, int impact, int power)
    {
        OnfileData item = new OnfileData(ident, name, count, impact, power);
        _info.datas[ident] = item;

        SaveInfo();
        return item;
    }

    /// 获取
    public OnfileData Get(int ident)
    {
        if (!_info.datas.ContainsKey(ident))
        {
            return null;
        }
        return _info.datas[ident];
    }

    /* 私有方法 */

	/// 加载信息
	private void LoadInfo()
	{
		// A fresh holder is made first, so missing or unreadable data leaves an empty set. Any
		// exception is logged rather than thrown, and the records parsed before the failure are
		// kept.
		_info = new OnfileInfo();

        try
        {
            string data = _control.DataManager.LoadOnfile();
            if (data != null)
            {
                Hashtable table = MiniJson.jsonDecode(data) as Hashtable;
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

	/// 保存信息
	private void SaveInfo()
	{
		_control.DataManager.SaveOnfile(MiniJson.jsonEncode(_info.Pack()));
	}

    /* 信息存储 */

    private class OnfileInfo
    {
        public Dictionary<int, OnfileData> datas;

        /* 系统方法 */

        /// 初始化
        public OnfileInfo()
        {
            datas = new Dictionary<int, OnfileData>();
        }

        /* 格式方法 */

        /// 解析
        public void Init(Hashtable table)
        {
            if (table == null || !table.ContainsKey("datas"))
            {
                return ;
            }

            OnfileData item;
            ArrayList array = table["datas"] as ArrayList;
            foreach (object data in array)
            {
                item = OnfileData.Parse(data as Hashtable);
                // Records are keyed by their own Ident, so when an id repeats, the last one in the
                // array is kept.
                datas[item.Ident] = item;
            }
        }

        /// 打包
        public Hashtable Pack()
        {
            ArrayList array = new ArrayList();
            Hashtable table = new Hashtable();

            foreach (var item in datas.Values)
            {
                array.Add(item.Pack());
            }
            table["datas"] = array;

            return table;
        }
    }

}
