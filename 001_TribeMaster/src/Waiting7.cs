// Declarations waiting for issue 7 (README lists them); each body throws until that issue lands.
using UnityEngine;

public class AdsControl : MonoBehaviour
{
    public static AdsControl Instance;
    public bool CanInsert() { throw new System.NotImplementedException("issue 7"); }
    public bool CanReward() { throw new System.NotImplementedException("issue 7"); }
    public void ShowInsert(AdCallback call) { throw new System.NotImplementedException("issue 7"); }
    public void ShowReward(AdCallback call) { throw new System.NotImplementedException("issue 7"); }
    public void HideBanner() { throw new System.NotImplementedException("issue 7"); }
}

public class CodeControl : PayControl
{
    public void Init(int length, string name, string key) { throw new System.NotImplementedException("issue 7"); }
    public override void AddData(int id, string save_key, string pay_key) { throw new System.NotImplementedException("issue 7"); }
    public void Pay(int id, string code) { throw new System.NotImplementedException("issue 7"); }
}

public class IAPControl : PayControl
{
    public override void AddData(int id, string save_key, string pay_key) { throw new System.NotImplementedException("issue 7"); }
    public void Pay(int id) { throw new System.NotImplementedException("issue 7"); }
    public void Restore(int id) { throw new System.NotImplementedException("issue 7"); }
}
