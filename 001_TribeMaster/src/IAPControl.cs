using UnityEngine;

/// <summary>
/// In-app purchase; no store is reachable here, so every purchase and restore answers unpaid.
/// </summary>
public class IAPControl : PayControl
{
    void Awake()
    {
        Init();
    }

    public override void AddData(int id, string save_key, string pay_key)
    {
        _data_dict[id] = new PayData(id, false, save_key, pay_key);
    }

    public void Pay(int id)
    {
        DoCallback(id, PayResult.PayError);
    }

    public void Restore(int id)
    {
        DoCallback(id, PayResult.NoRestore);
    }
}
