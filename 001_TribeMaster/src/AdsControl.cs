using UnityEngine;

/// <summary>
/// Front of the ad networks: the CallAdvert components on this object, asked in their order.
/// </summary>
public class AdsControl : MonoBehaviour
{
    public static AdsControl Instance;

    private CallAdvert[] _adverts;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The wrappers are read in Start, so they may be added after this component.
        _adverts = gameObject.GetComponentsInChildren<CallAdvert>(true);
        foreach (CallAdvert ad in _adverts)
            ad.Init(ad.GetType().Name);
    }

    public bool CanInsert()
    {
        foreach (CallAdvert ad in _adverts)
            if (ad.CanInsert()) return true;
        return false;
    }

    public bool CanReward()
    {
        foreach (CallAdvert ad in _adverts)
            if (ad.CanReward()) return true;
        return false;
    }

    public void ShowInsert(AdCallback call)
    {
        Show(AdvertType.Insert, call, (ad, back) => ad.ShowInsert(back));
    }

    public void ShowReward(AdCallback call)
    {
        Show(AdvertType.Reward, call, (ad, back) => ad.ShowReward(back));
    }

    public void HideBanner()
    {
        foreach (CallAdvert ad in _adverts)
            ad.HideBanner();
    }

    // The first network that shows the ad answers; none answers FAIL at once. A close without
    // reward (None) is passed on as FAIL, since callers grant on every other value.
    private void Show(AdvertType kind, AdCallback call, System.Func<CallAdvert, AdCallback, bool> show)
    {
        CallUmeng.Instance?.AdClick((int)kind);
        AdCallback back = (name, type) => {
            if (type == AdvertType.None) type = AdvertType.FAIL;
            else CallUmeng.Instance?.AdGain((int)type);
            call(name, type);
        };
        foreach (CallAdvert ad in _adverts)
        {
            if (show(ad, back))
            {
                CallUmeng.Instance?.AdShow((int)kind);
                return;
            }
        }
        call(name, AdvertType.FAIL);
    }
}
