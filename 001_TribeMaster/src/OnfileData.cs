/*
 * Holds one saved tribe record (slot id, name, count, impact, power) as read-only values and
 * converts it to and from a Hashtable for JSON storage. Pack and Parse use the same five keys, so
 * a packed table parses back to an equal record.
 */
using UnityEngine;
using System.Collections;
using TribeMaster.Conf;
using TribeMaster.Tool;

/// 存档记录
public class OnfileData
{
    private int _ident;
    private string _name;
    private int _count;
    private int _impact;
    private int _power;

    /* 属性方法 */

    public OnfileData(int ident, string name, int count, int impact, int power)
    {
        _ident = ident;
        _name = name;
        _count = count;
        _impact = impact;
        _power = power;
    }

    public int Ident
    {
        get { return _ident; }
    }

    public string Name
    {
        get { return _name; }
    }

    public int Count
    {
        get { return _count; }
    }

    public int Impact
    {
        get { return _impact; }
    }

    public int Power
    {
        get { return _power; }
    }

    /* 格式方法 */

    /// 打包
    public Hashtable Pack()
    {
        Hashtable table = new Hashtable();
        table["ident"] = _ident;
        table["name"] = _name;
        table["count"] = _count;
        table["impact"] = _impact;
        table["power"] = _power;

        return table;
    }

    /// 解析
    public static OnfileData Parse(Hashtable table)
    {
        if (table == null)
        {
            return null;
        }

        // Each value goes through ToString and int.Parse, so any boxed value whose text is an
        // integer is accepted. A missing key makes ToString throw on null. Parse returns null only
        // for a null table.
        int ident = int.Parse(table["ident"].ToString());
        string name = table["name"].ToString();
        int count = int.Parse(table["count"].ToString());
        int impact = int.Parse(table["impact"].ToString());
        int power = int.Parse(table["power"].ToString());

        return new OnfileData(ident, name, count, impact, power);
    }

}
