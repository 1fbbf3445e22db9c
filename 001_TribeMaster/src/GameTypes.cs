/*
 * Shared declarations for the game: the interfaces through which event triggers, time and the
 * channel layer are reached, the numbered enums, the achievement stat ids and the delegate types
 * used for callbacks. Several namespaces are declared here with empty bodies.
 */
using System.Collections.Generic;
using UnityEngine;
using TribeMaster.Event;

namespace TribeMaster.Timer { }
namespace TribeMaster.Tool { }
namespace TribeMaster.Logic { }

namespace TribeMaster.Event
{
    /// <summary>
    /// The triggers in this document take an EventInfo from AllocEvent, set its _name and _args,
    /// and then pass it to AppendEvent.
    /// </summary>
    public interface IEventManager
    {
        EventInfo AllocEvent();
        void AppendEvent(EventInfo info);
        void DelocEvent(EventInfo info);
    }
}

namespace TribeMaster.Conf
{
    public enum AssetType { Goods = 1, Tech = 2, Figure = 3 }
    public enum SourceType { Study = 1, Give = 2, Swap = 3, Snatch = 4 }
}

/// <summary>
/// ChiefSeekerTrigger uses CurrentYear as the base for a birth year: a recruit's year is
/// CurrentYear minus its drawn age.
/// </summary>
public interface ITimeManager
{
    event TimeEvent OnDayChange;
    event TimeEvent OnMonthChange;
    event TimeEvent OnYearChange;
    int CurrentYear { get; }
    int CurrentDay { get; }
    int GetDayByYear();
    int GetSurplusDay();
}

public interface IEventProducer { }

public interface IChnlHandler
{
    MonoBehaviour Behaviour { get; }
    IChnlManager Manager { get; }
}

public interface IChnlManager
{
    string GameUrl { get; }
    string RedeemUrl { get; }
    bool CanRedeem { get; }
    bool IsRedeem(int kind);
    List<int> GetGoods();
    void CoprCheck(ChnlCoprEvent copr_event);
    void VersCheck(ChnlVersEvent vers_event);
    void CodeCheck(string code, ChnlCodeEvent code_event);
}

public interface IChnlControl
{
    void SetHandler(IChnlHandler handler);
    void Hide();
    void ShowCopr();
    void ShowVers();
    void ShowRedeem();
}

public enum GameMode { None = 0, Story = 1, Culture = 2, Endless = 3 }
public enum GameView { Start, Create, Stage, Ending }
public enum EndingType { Behit = 1, Fight = 2, Flood = 3, Alien = 4, Culture = 5 }
public enum ActiveType { Advert = 1, Special = 2 }
public enum ActiveResult { Success, Error, NoRestore, Cancel }
public enum PayResult { Success, PayError, NoRestore, CancelPay }
public enum OnfileMode { Show, Save }
/// <summary>
/// Members carry explicit numbers, and code casts them to int, as ChiefSeekerTrigger does with
/// FigureKind.People. Changing a number therefore changes the value that is passed on.
/// </summary>
public enum FigureKind { Chief = 1, Past = 2, Wife = 3, Child = 4, People = 5 }
public enum EffectType { Fortune = 1, Repute = 3, Physic = 4, Wisdom = 5, Search = 6, Train = 7, Talent = 9, Cimpact = 15 }
public enum OrdealDeathType { COLD = 3, PLAGUE = 4, BEAST = 5 }

public static class CityStatus
{
    public const int CityDie = 0;
}

/// <summary>
/// Achievement stats: the values of achiev_kind's stat column.
/// </summary>
public static class Stat
{
    /// <summary>
    /// These ids are the stat keys that AchievManager.AddStat and SetStat look up in AchievKind2s.
    /// </summary>
    public const int Long = 1;
    public const int Offer = 2;
    public const int EquipTool = 3;
    public const int Fight = 4;
    public const int WeaponTool = 5;
    public const int Beast = 6;
    public const int Attack = 7;
    public const int Assist = 8;
    public const int Neutral = 9;
}

public delegate void AdCallback(string name, AdvertType type);
public delegate void ActiveCallback(ActiveType type, ActiveResult result);
public delegate void PayCallback(int id, PayResult result);
public delegate void TimeEvent();
public delegate void ToolEvent<T>(bool flag, T data);
public delegate void ChangeEvent<T>(T old, T now);
public delegate void RecordEvent(string data, bool flag);
public delegate void ChnlCoprEvent(bool flag);
public delegate void ChnlVersEvent(bool flag);
public delegate void ChnlCodeEvent(bool flag, int kind, string msg);
