/*
 * PayData is a purchase record with an id, a mutable paid flag and two keys. PayControl keeps
 * these records by id. Subclasses call Init before any lookup, implement AddData, and report
 * outcomes through DoCallback to the optional Callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class PayData
{
    private int _id;
    private bool _is_pay;
    private string _save_key;
    private string _pay_key;

    public PayData(int id, bool is_pay, string save_key, string pay_key)
    {
        _id = id;
        _is_pay = is_pay;
        _save_key = save_key;
        _pay_key = pay_key;
    }

    public int ID
    {
        get { return _id; }
    }

    public bool IsPay
    {
        get { return _is_pay; }
        set { _is_pay = value; }
    }

    public string SaveKey
    {
        get { return _save_key; }
    }

    public string PayKey
    {
        get { return _pay_key; }
    }
}

public abstract class PayControl : MonoBehaviour
{
    public PayCallback Callback;

    protected Dictionary<int, PayData> _data_dict;

    protected void Init()
    {
        _data_dict = new Dictionary<int, PayData>();
    }

    /// <summary>
    /// An unknown id counts as unpaid rather than throwing.
    /// </summary>
    public bool IsPay(int id)
    {
        if (!_data_dict.ContainsKey(id))
            return false;

        return _data_dict[id].IsPay;
    }

    public PayData GetData(int id)
    {
        if (!_data_dict.ContainsKey(id))
            return null;

        return _data_dict[id];
    }

    public PayData GetData(string pay_key)
    {
        // A linear scan that returns the first record with a matching PayKey, or null if none
        // matches.
        foreach( PayData pd in _data_dict.Values )
        {
            if (pd.PayKey == pay_key)
                return pd;
        }

        return null;
    }

    public abstract void AddData(int id, string save_key, string pay_key);

    protected void DoCallback(int id, PayResult result)
    {
        // With no listener assigned, the result is silently dropped.
        if (Callback != null)
            Callback(id, result);
    }
}
