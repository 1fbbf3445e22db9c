/*
 * Holds designer-defined content loaded from JSON: fixed names, tribes and figures, plus tribes
 * and figures paired with a trigger condition. CustomManager.Init first parses the bundled "cust"
 * text resource, then asks for a remote copy. A successful reply goes through the same ParseData,
 * which clears and refills the same five collections. Each Custom* class is a read-only record.
 * Its static Parse reads a Hashtable and fills any missing key with a default. It returns null
 * only when the table itself is null. Trigger pairs are kept in dictionaries keyed by the
 * condition object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;


/// <summary>
/// 自定义姓名数据
/// </summary>
public class CustomName
{
    /// <summary>
    /// 名字
    /// </summary>
    private string _name;
    /// <summary>
    /// 财富
    /// </summary>
    private int _fortune;
    /// <summary>
    /// 现代影响
    /// </summary>
    private int _cimpact;
    /// <summary>
    /// 声望
    /// </summary>
    private int _repute;
    /// <summary>
    /// 体质
    /// </summary>
    private int _physic;
    /// <summary>
    /// 智慧
    /// </summary>
    private int _wisdom;

    /// <summary>
    /// Values are fixed here and exposed only through getters, so a parsed record never changes
    /// afterwards.
    /// </summary>
    public CustomName(string name, int fortune, int cimpact, int repute, int physic, int wisdom)
    {
        _name = name;
        _fortune = fortune;
        _cimpact = cimpact;
        _repute = repute;
        _physic = physic;
        _wisdom = wisdom;
    }

    public string Name { get { return _name; } }
    public int Fortune { get { return _fortune; } }
    public int Cimpact { get { return _cimpact; } }
    public int Repute { get { return _repute; } }
    public int Physic { get { return _physic; } }
    public int Wisdom { get { return _wisdom; } }


    /// <summary>
    /// 解析方法
    /// </summary>
    public static CustomName Parse(Hashtable table)
    {
        // A null table, which is also what a non-Hashtable item becomes after ParseData's as cast,
        // yields null so the caller can skip it.
        if (table == null)
        {
            return null;
        }

        // Every key is optional: a missing one gives an empty name or zero, while a present value
        // that is not integer text makes int.Parse throw, which ends ParseData's try block.
        string name = !table.ContainsKey("name") ? string.Empty : table["name"].ToString();

        int fortune = !table.ContainsKey("fortune") ? 0 : int.Parse(table["fortune"].ToString());

        int cimpact = !table.ContainsKey("cimpact") ? 0 : int.Parse(table["cimpact"].ToString());

        int repute = !table.ContainsKey("repute") ? 0 : int.Parse(table["repute"].ToString());

        int physic = !table.ContainsKey("physic") ? 0 : int.Parse(table["physic"].ToString());

        int wisdom = !table.ContainsKey("wisdom") ? 0 : int.Parse(table["wisdom"].ToString());

        return new CustomName(name, fortune, cimpact, repute, physic, wisdom);
    }
}

/// <summary>
/// 自定义部落
/// </summary>
public class CustomTribe
{
    /// <summary>
    /// 编号
    /// </summary>
    private int _id;
    /// <summary>
    /// 名称
    /// </summary>
    private string _name;
    /// <summary>
    /// 等级
    /// </summary>
    private int _level;
    /// <summary>
    /// 人数
    /// </summary>
    private int _count;
    /// <summary>
    /// 声望
    /// </summary>
    private int _repute;
    /// <summary>
    /// 关系
    /// </summary>
    private int _relation;

    public CustomTribe(int id, string name, int level, int count, int repute, int relation)
    {
        _id = id;
        _name = name;
        _level = level;
        _count = count;
        _repute = repute;
        _relation = relation;
    }

    public int ID { get { return _id; } }
    public string Name { get { return _name; } }
    public int Level { get { return _level; } }
    public int Count { get { return _count; } }
    public int Repute { get { return _repute; } }
    public int Relation { get { return _relation; } }

    /// <summary>
    /// 解析方法
    /// </summary>
    public static CustomTribe Parse(Hashtable table)
    {
        if (table == null)
        {
            return null;
        }

        int id = !table.ContainsKey("id") ? 0 : int.Parse(table["id"].ToString());

        string name = !table.ContainsKey("name") ? string.Empty : table["name"].ToString();

        // Unlike the other numbers, a missing count defaults to -1 and a missing level to 1.
        int count = !table.ContainsKey("count") ? -1 : int.Parse(table["count"].ToString());

        int level = !table.ContainsKey("level") ? 1 : int.Parse(table["level"].ToString());

        int repute = !table.ContainsKey("repute") ? 0 : int.Parse(table["repute"].ToString());

        int relation = !table.ContainsKey("relation") ? 0 : int.Parse(table["relation"].ToString());

        return new CustomTribe(id, name, level, count, repute, relation);
    }
}

/// <summary>
/// 自定义人物
/// </summary>
public class CustomFigure
{
    /// <summary>
    /// 编号
    /// </summary>
    private int _id;
    /// <summary>
    /// 名称
    /// </summary>
    private string _name;
    /// <summary>
    /// 类型
    /// </summary>
    private int _type;
    /// <summary>
    /// 性别
    /// </summary>
    private int _sex;
    /// <summary>
    /// 年龄
    /// </summary>
    private int _age;
    /// <summary>
    /// 占比技能
    /// </summary>
    private int _fieldt;
    /// <summary>
    /// 点数技能
    /// </summary>
    private int _fieldv;

    public CustomFigure(int id, string name, int type, int sex, int age, int fieldt, int fieldv)
    {
        _id = id;
        _name = name;
        _type = type;
        _sex = sex;
        _age = age;
        _fieldt = fieldt;
        _fieldv = fieldv;
    }

    public int ID { get { return _id; } }
    public string Name { get { return _name; } }
    public int Type { get { return _type; } }
    public int Sex { get { return _sex; } }
    public int Age { get { return _age; } }
    public int Fieldt { get { return _fieldt; } }
    public int Fieldv { get { return _fieldv; } }

    /// <summary>
    /// 解析方法
    /// </summary>
    public static CustomFigure Parse(Hashtable table)
    {
        if (table == null)
        {
            return null;
        }

        int id = !table.ContainsKey("id") ? 0 : int.Parse(table["id"].ToString());

        string name = !table.ContainsKey("name") ? string.Empty : table["name"].ToString();

        // Defaults differ per field: type 5, sex -1, age 10, and zero for id, fieldt and fieldv.
        int type = !table.ContainsKey("type") ? 5 : int.Parse(table["type"].ToString());

        int sex = !table.ContainsKey("sex") ? -1 : int.Parse(table["sex"].ToString());

        int age = !table.ContainsKey("age") ? 10 : int.Parse(table["age"].ToString());

        int fieldt = !table.ContainsKey("fieldt") ? 0 : int.Parse(table["fieldt"].ToString());

        int fieldv = !table.ContainsKey("fieldv") ? 0 : int.Parse(table["fieldv"].ToString());

        return new CustomFigure(id, name, type, sex, age, fieldt, fieldv);
    }
}

/// <summary>
/// 自定义条件
/// </summary>
public class CustomCondt
{
    /// <summary>
    /// 编号
    /// </summary>
    private int _id;
    /// <summary>
    /// 次数
    /// </summary>
    private int _count;
    /// <summary>
    /// 财富
    /// </summary>
    private int _fortune;
    /// <summary>
    /// 传统影响
    /// </summary>
    private int _timpact;
    /// <summary>
    /// 现代影响
    /// </summary>
    private int _cimpact;
    /// <summary>
    /// 声望
    /// </summary>
    private int _repute;
    /// <summary>
    /// 体质
    /// </summary>
    private int _physic;
    /// <summary>
    /// 智慧
    /// </summary>
    private int _wisdom;
    /// <summary>
    /// 武力
    /// </summary>
    private int _power;
    /// <summary>
    /// 自定义人物
    /// </summary>
    private int _customf;
    /// <summary>
    /// 自定义部落
    /// </summary>
    private int _customt;
    /// <summary>
    /// 概率
    /// </summary>
    private int _chance;
    /// <summary>
    /// 描述
    /// </summary>
    private string _desc;

    /// <summary>
    /// Thirteen values describe one trigger condition; each instance is later used as a dictionary
    /// key in CustomManager.
    /// </summary>
    public CustomCondt(int id, int count, int fortune, int timpact, int cimpact, int repute, int physic, int wisdom, int power, int customf, int customt, int chance, string desc)
    {
        _id = id;
        _count = count;
        _fortune = fortune;
        _timpact = timpact;
        _cimpact = cimpact;
        _repute = repute;
        _physic = physic;
        _wisdom = wisdom;
        _power = power;
        _customf = customf;
        _customt = customt;
        _chance = chance;
        _desc = desc;
    }

    /// <summary>
    /// CustomCondt does not override Equals or GetHashCode, so as a dictionary key it matches by
    /// reference: two conditions with identical values are still different keys.
    /// </summary>
    public int ID { get { return _id; } }
    public int Count { get { return _count; } }
    public int Fortune { get { return _fortune; } }
    public int Timpact { get { return _timpact; } }
    public int Cimpact { get { return _cimpact; } }
    public int Repute { get { return _repute; } }
    public int Physic { get { return _physic; } }
    public int Wisdom { get { return _wisdom; } }
    public int Power { get { return _power; } }
    public int Customf { get { return _customf; } }
    public int Customt { get { return _customt; } }
    public int Chance { get { return _chance; } }
    public string Desc { get { return _desc; } }

    /// <summary>
    /// 解析方法
    /// </summary>
    public static CustomCondt Parse(Hashtable table)
    {
        if (table == null)
        {
            return null;
        }

        int id = !table.ContainsKey("id") ? 0 : int.Parse(table["id"].ToString());

        int count = !table.ContainsKey("count") ? 0 : int.Parse(table["count"].ToString());

        int fortune = !table.ContainsKey("fortune") ? 0 : int.Parse(table["fortune"].ToString());

        int timpact = !table.ContainsKey("timpact") ? 0 : int.Parse(table["timpact"].ToString());

        int cimpact = !table.ContainsKey("cimpact") ? 0 : int.Parse(table["cimpact"].ToString());

        int repute = !table.ContainsKey("repute") ? 0 : int.Parse(table["repute"].ToString());

        int physic = !table.ContainsKey("physic") ? 0 : int.Parse(table["physic"].ToString());

        int wisdom = !table.ContainsKey("wisdom") ? 0 : int.Parse(table["wisdom"].ToString());

        int power = !table.ContainsKey("power") ? 0 : int.Parse(table["power"].ToString());

        int customf = !table.ContainsKey("customf") ? 0 : int.Parse(table["customf"].ToString());

        int customt = !table.ContainsKey("customt") ? 0 : int.Parse(table["customt"].ToString());

        // A missing chance defaults to 100; every other missing number defaults to 0 and desc to
        // empty.
        int chance = !table.ContainsKey("chance") ? 100 : int.Parse(table["chance"].ToString());

        string desc = !table.ContainsKey("desc") ? string.Empty : table["desc"].ToString();

        return new CustomCondt(id, count, fortune, timpact, cimpact, repute, physic, wisdom, power, customf, customt, chance, desc);
    }
}

/// <summary>
/// 自定义管理类
/// </summary>
public class CustomManager
{
    /// <summary>
    /// 游戏控制
    /// </summary>
    GameControl _game_control;
    /// <summary>
    /// 固定名称
    /// </summary>
    private List<CustomName> _fixed_names;
    /// <summary>
    /// 固定部落
    /// </summary>
    private List<CustomTribe> _fixed_tribes;
    /// <summary>
    /// 固定人物
    /// </summary>
    private List<CustomFigure> _fixed_figures;
    /// <summary>
    /// 触发部落
    /// </summary>
    private Dictionary<CustomCondt, CustomTribe> _trigger_tribes;
    /// <summary>
    /// 触发人物
    /// </summary>
    private Dictionary<CustomCondt, CustomFigure> _trigger_figures;

    /// <summary>
    /// The five collections are created once here, and ParseData only clears and refills them, so
    /// references taken from the properties stay valid across reloads.
    /// </summary>
    public CustomManager(GameControl game_control)
    {
        _game_control = game_control;
        _fixed_names = new List<CustomName>();
        _fixed_tribes = new List<CustomTribe>();
        _fixed_figures = new List<CustomFigure>();
        _trigger_tribes = new Dictionary<CustomCondt, CustomTribe>();
        _trigger_figures = new Dictionary<CustomCondt, CustomFigure>();
    }

    /// <summary>
    /// These return the live collections rather than copies; any change made through them lasts
    /// until the next ParseData clears them.
    /// </summary>
    public List<CustomName> FixedNames { get { return _fixed_names; } }
    public List<CustomTribe> FixedTribes { get { return _fixed_tribes; } }
    public List<CustomFigure> FixedFigures { get { return _fixed_figures; } }
    public Dictionary<CustomCondt, CustomTribe> TriggerTribes { get { return _trigger_tribes; } }
    public Dictionary<CustomCondt, CustomFigure> TriggerFigures { get { return _trigger_figures; } }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // 载入本地文件
        TextAsset textAsset = Resources.Load<TextAsset>("cust");
        // A "cust" TextAsset must exist under Resources, since Resources.Load returns null
        // otherwise; parsing it first fills the collections before the remote request can answer.
        ParseData(textAsset.text);

        // 获取远程文件
        NetworkTool.AsyncGet(_game_control, "http://data.example:8080/game/cust.txt", Callback);
    }

    /// <summary>
    /// 请求后回调
    /// </summary>
    private void Callback(bool flag, string data)
    {
        // A failed request leaves the local data in place. A successful one whose content holds
        // the key replaces it completely, even if that parses to nothing.
        if (flag)
        {
            // The remote text goes through the same parser as the bundled resource, so both must
            // share one format.
            ParseData(data);
        }
    }

    /// <summary>
    /// 解析数据
    /// </summary>
    private void ParseData(string data)
    {
        // Any exception is caught below and only its message is logged, without a stack trace, so
        // neither Init nor Callback ever sees a failure.
        try
        {
            ArrayList temp = null;
            CustomName n;
            CustomTribe t;
            CustomFigure f;
            CustomCondt c;
            // The root must be a JSON object holding a nested object under this numeric key; all
            // five sections are read from that inner object.
            string key = 10002.ToString();
            // If the decoded root is not a Hashtable, obj is null and ContainsKey throws, ending
            // in the catch.
            Hashtable obj = MiniJson.jsonDecode(data) as Hashtable;
            if (!obj.ContainsKey(key))
            {
                return;
            }
            // An entry under the key that is not an object becomes null and returns before
            // anything is cleared.
            obj = obj[key] as Hashtable;
            if (obj == null)
            {
                return;
            }
            // Everything is cleared once the content is checked. Data that fails to decode or
            // lacks the key keeps what was loaded; data that throws midway leaves it partly filled.
            _fixed_names.Clear();
            _fixed_tribes.Clear();
            _fixed_figures.Clear();
            _trigger_tribes.Clear();
            _trigger_figures.Clear();
            // Every section is optional; a missing key or a value that is not an array leaves that
            // collection empty after the clear above.
            if (obj.ContainsKey("fixednames"))
            {
                temp = obj["fixednames"] as ArrayList;
                if (temp != null)
                {
                    // Items that are not objects become null through the as cast and are skipped;
                    // for ["x", {"name":"A"}] only the second item is added.
                    foreach (object item in temp)
                    {
                        n = CustomName.Parse(item as Hashtable);
                        if (n!=null)
                        {
                            _fixed_names.Add(n);
                        }
                    }
                }
            }
            if (obj.ContainsKey("fixedtribes"))
            {
                temp = obj["fixedtribes"] as ArrayList;
                if (temp != null)
                {
                    foreach (object item in temp)
                    {
                        t = CustomTribe.Parse(item as Hashtable);
                        if (t != null)
                        {
                            _fixed_tribes.Add(t);
                        }
                    }
                }
            }
            if (obj.ContainsKey("fixedfigures"))
            {
                temp = obj["fixedfigures"] as ArrayList;
                if (temp != null)
                {
                    foreach (object item in temp)
                    {
                        f = CustomFigure.Parse(item as Hashtable);
                        if (f != null)
                        {
                            _fixed_figures.Add(f);
                        }
                    }
                }
            }
            // Each trigger entry must be an object holding both a condt and a tribe object; an
            // incomplete entry is skipped rather than stopping the load.
            if (obj.ContainsKey("triggertribes"))
            {
                temp = obj["triggertribes"] as ArrayList;
                if (temp != null)
                {
                    Hashtable table;
                    foreach (object item in temp)
                    {
                        table = item as Hashtable;
                        if (table == null)
                        {
                            continue;
                        }
                        if (!table.ContainsKey("condt"))
                        {
                            continue;
                        }
                        if (!table.ContainsKey("tribe"))
                        {
                            continue;
                        }
                        c = CustomCondt.Parse(table["condt"] as Hashtable);
                        t = CustomTribe.Parse(table["tribe"] as Hashtable);
                        if (c==null || t==null)
                        {
                            continue;
                        }
                        // Because condition keys compare by reference, every valid entry adds a
                        // new pair, even when two conditions carry identical values.
                        _trigger_tribes[c] = t;
                    }
                }
            }
            if (obj.ContainsKey("triggerfigures"))
            {
                temp = obj["triggerfigures"] as ArrayList;
                if (temp != null)
                {
                    Hashtable table;
                    foreach (object item in temp)
                    {
                        table = item as Hashtable;
                        if (table == null)
                        {
                            continue;
                        }
                        if (!table.ContainsKey("condt"))
                        {
                            continue;
                        }
                        if (!table.ContainsKey("figure"))
                        {
                            continue;
                        }
                        c = CustomCondt.Parse(table["condt"] as Hashtable);
                        f = CustomFigure.Parse(table["figure"] as Hashtable);
                        if (c == null || f == null)
                        {
                            continue;
                        }
                        // As with tribes, each valid condition and figure pair becomes its own
                        // entry.
                        _trigger_figures[c] = f;
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }
}
