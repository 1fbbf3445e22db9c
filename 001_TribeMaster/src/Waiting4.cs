// Declarations waiting for issue 4 (README lists them); each body throws until that issue lands.
using UnityEngine;

public class SoundControl : MonoBehaviour
{
    public static SoundControl Instance { get { throw new System.NotImplementedException("issue 4"); } }
    public void OrderMusic() { throw new System.NotImplementedException("issue 4"); }
    public void PlayEffect(string name) { throw new System.NotImplementedException("issue 4"); }
}

public class InfoControl : MonoBehaviour
{
    public static InfoControl Instance;
    public bool CanPay { get { throw new System.NotImplementedException("issue 4"); } }
    public bool CanSave { get { throw new System.NotImplementedException("issue 4"); } }
    public bool CanFrm { get { throw new System.NotImplementedException("issue 4"); } }
    public bool CanRank { get { throw new System.NotImplementedException("issue 4"); } }
    public bool CanRcm { get { throw new System.NotImplementedException("issue 4"); } }
    public bool CanShr { get { throw new System.NotImplementedException("issue 4"); } }
    public bool CanUpd { get { throw new System.NotImplementedException("issue 4"); } }
    public bool NeedUpd { get { throw new System.NotImplementedException("issue 4"); } }
    public bool ForceUpd { get { throw new System.NotImplementedException("issue 4"); } }
    public string FrmUrl { get { throw new System.NotImplementedException("issue 4"); } }
    public string UpdUrl { get { throw new System.NotImplementedException("issue 4"); } }
    public string SaveUrl { get { throw new System.NotImplementedException("issue 4"); } }
    public string VerNow { get { throw new System.NotImplementedException("issue 4"); } }
    public string VerNew { get { throw new System.NotImplementedException("issue 4"); } }
    public string QqGroup { get { throw new System.NotImplementedException("issue 4"); } }
}
