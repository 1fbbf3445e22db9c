/*
 * Keeps two saved counters: finished runs, and reopens since the last finish. It also builds the
 * starting data for a new tribe. Init must run before either counter is touched, because it
 * creates the info object from the JSON string DataManager returns. Each counter change writes the
 * whole object back as JSON. BuildData chooses a BornItem by combining the tribe level, which
 * comes from an achievement effect, with the advert kind's born value.
 */
using System;
using System.Collections;
using TribeMaster.Conf;

/**
 * 重生数据
 */

public class BornData
{
    #region 构造函数

    /**
     * 构造函数
     */

    public BornData(BornItem conf)
    {
        _name = string.Empty;
        _conf = conf;
    }

    #endregion

    #region 属性变量

    /**
     * 部落名
     */

    private string _name;

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }

    /**
     * 配置对象
     */

    private BornItem _conf;

    public BornItem Conf
    {
        get { return _conf; }
    }

    #endregion
}

/**
 * 重生管理对象
 */

public class BornManager
{
    #region 构造函数

    /**
     * 构造函数
     */

    public BornManager(GameControl control)
    {
        _info = null;
        _control = control;
    }

    /**
     * 初始化
     */

    public void Init()
    {
        LoadInfo();
    }

    #endregion

    #region 属性变量

    /**
     * 重生数据
     */

    private BornInfo _info;

    /**
     * 游戏控制器
     */

    private GameControl _control;

    #endregion

    #region 方法函数

    /**
     * 增加完成
     */

    public void AddFinish()
    {
        // A finish resets the reopen count to 0 before raising the finish count, so r_count counts
        // reopens since the last finish.
        _info.r_count = 0;
        _info.f_count++;
        SaveInfo();
    }

    /**
     * 增加重开
     */

    public void AddReopen()
    {
        _info.r_count++;
        SaveInfo();
    }

    /**
     * 构造数据
     */

    public BornData BuildData(int ad_kind)
    {
        ConfManager confm = ConfManager.Instance;
        int level = GetLevel();
        // The key puts the level in the hundreds and the born value below it; for example, level 3
        // and born 2 give 302. The key must exist in BornItems.
        int key = level * 100 + confm.AdvertKinds[ad_kind].born;
        BornData data = new BornData(confm.BornItems[key]);
        data.Name = confm.ShowInfos["TribeName"];
        return data;
    }

    /**
     * 获取部落等级
     */

    public int GetLevel()
    {
        int min_level = 1;
        // Achievement effect 50, truncated to int and never below 1.
        int achiev_level = (int)_control.AchievManager.GetEffect(50);
        return achiev_level > min_level ? achiev_level : min_level;
    }


    /**
     * 加载信息
     */

    private void LoadInfo()
    {
        _info = new BornInfo();
        // If the save is missing or unreadable, both counters keep their default of 0. Any
        // exception is only logged.
        try
        {
            string info = _control.DataManager.LoadBorn();
            if (info != null)
            {
                Hashtable table = MiniJson.jsonDecode(info) as Hashtable;
                if (table != null)
                    _info.Init(table);
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e.Message);
        }
    }

    /**
     * 保存信息
     */

    private void SaveInfo()
    {
        _control.DataManager.SaveBorn(MiniJson.jsonEncode(_info.Pack()));
    }

    #endregion

    #region 内部类

    /**
     * 重生数据
     */

    private class BornInfo
    {
        public BornInfo()
        {
            f_count = 0;
            r_count = 0;
        }

        /**
         * 初始化
         */

        public void Init(Hashtable table)
        {
            // f_count resets to 0, while r_count keeps its current value. A missing key leaves its
            // field unchanged. Values are read through ToString, so either numbers or numeric
            // strings parse.
            f_count = 0;
            if (table == null)
                return;
            f_count = !table.ContainsKey("f_count") ? f_count : int.Parse(table["f_count"].ToString());
            r_count = !table.ContainsKey("r_count") ? r_count : int.Parse(table["r_count"].ToString());
        }

        /**
         * 打包
         */

        public Hashtable Pack()
        {
            Hashtable table = new Hashtable();
            table["f_count"] = f_count;
            table["r_count"] = r_count;
            return table;
        }

        // 完成次数

        public int f_count;

        // 重开次数

        public int r_count;
    }

    #endregion
}
