using UnityEngine;

/// <summary>
/// The program's remote settings and links, as the scene sets them; VerNow is the build's version.
/// </summary>
public class InfoControl : MonoBehaviour
{
    public static InfoControl Instance;

    public bool CanPay;
    public bool CanSave;
    public bool CanFrm;
    public bool CanRank;
    public bool CanRcm;
    public bool CanShr;
    public bool CanUpd;
    public bool NeedUpd;
    public bool ForceUpd;
    public string FrmUrl;
    public string UpdUrl;
    public string SaveUrl;
    public string VerNew;
    public string QqGroup;

    public string VerNow { get { return Application.version; } }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The values are ready: the channel runs its forced-update check on them.
        ChnlHandler.Instance.OnInfoLoad();
    }
}
