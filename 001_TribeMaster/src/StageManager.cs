/*
 * Runs one tribe-simulation session inside a Unity scene. Awake builds a shared TimeManager,
 * EventManager, EventProducer and TribeInfo, wires their change events to the UI controls set in
 * the inspector, and registers named triggers with the producer and named handlers with the
 * manager. Play is driven by a task whose coroutine advances time once per frame until the in-game
 * year changes. Each day change makes the producer work and then the manager, and month and year
 * changes feed the producer. StartNew or StartOld must run before StartWork, because they
 * initialise time and tribe state, reset both event objects and repaint the views. SaveData
 * writes, and StartOld reads, the same year, month, day and tribe keys.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using TribeMaster.Base;
using TribeMaster.Data;
using TribeMaster.Event;
using TribeMaster.Conf;

public class StageManager : MonoBehaviour
{
    /// <summary>
    /// Static access to the scene's instance. It is assigned in Awake, so it is unset before that
    /// runs, and a later Awake on another instance replaces it.
    /// </summary>
    public static StageManager Instance;

    /// <summary>
    /// Scene controls assigned in the inspector. Awake passes them into handler constructors and
    /// subscribes ViewControl.AppendRecord, so they must be set before Awake runs.
    /// </summary>
    public ViewControl ViewControl;
    public ActionControl ActionControl;
    public PopupControl PopupControl;
    public NoticeControl NoticeControl;
    public PolicyControl PolicyControl;
    public OfferControl OfferControl;
    public AllocControl AllocControl;
    public MarryControl MarryControl;
    public ChildControl ChildControl;
    public InheritControl InheritControl;
    public BattleControl BattleControl;
    public TechControl TechControl;
    public StoryControl StoryControl;
    public FinishControl FinishControl;

    /// <summary>
    /// Core state objects created once in Awake and reused across new and loaded games. StartNew
    /// and StartOld reinitialise them instead of replacing them, so the subscriptions and
    /// registrations made in Awake stay attached.
    /// </summary>
    private TribeInfo _tribe_info;
    private TimeManager _time_manager;
    private EventManager _event_manager;
    private EventProducer _event_producer;
    /// <summary>
    /// Task wrapping WorkThread as its body and WorkFinish as its completion callback; StartWork,
    /// ContiWork, PauseWork and StopWork all drive this one task.
    /// </summary>
    private TaskService.Task _work_task;

    public float PopupInter = 0.5f;
    /// <summary>
    /// Getter-only access to the shared instances: other code can use them but cannot swap them
    /// out.
    /// </summary>
    public TribeInfo TribeInfo { get { return _tribe_info; } }
    public TimeManager TimeManager { get { return _time_manager; } }
    public EventManager EventManager { get { return _event_manager; } }
    public EventProducer EventProducer { get { return _event_producer; } }

    //-------------------------------------------------------------------------
    // DESC: Awake
    //-------------------------------------------------------------------------

    void Awake()
    {
        // The singleton is set first, so code reached from the constructors below already sees
        // this instance.
        Instance = this;

        // The time manager is created before the event producer and tribe info because both are
        // built on it, so all three share one calendar.
        _time_manager = new TimeManager();
        _event_manager = new EventManager(this);
        _event_producer = new EventProducer(_time_manager);
        _tribe_info = new TribeInfo(_time_manager);
        // Calendar callbacks drive the simulation: day changes run the event pipeline, and month
        // and year changes feed the producer.
        _time_manager.OnDayChange += OnDayChange;
        _time_manager.OnMonthChange += OnMonthChange;
        _time_manager.OnYearChange += OnYearChange;
        // Tribe-level changes go straight to the view refreshers below. Cimpact, Repute, Physic,
        // Wisdom and Power are observed through OnIntvChange, while Fortune and Timpact use
        // OnValueChange; InitLayout reads Intv or Value to match.
        _tribe_info.OnCountChange += OnCountChange;
        _tribe_info.OnObtfoodChange += OnObtfoodChange;
        _tribe_info.OnUsefoodChange += OnUsefoodChange;
        _tribe_info.OnRecordAppend += ViewControl.AppendRecord;
        _tribe_info.Godf.OnValueChange += OnGodfChange;
        _tribe_info.Fortune.OnValueChange += OnFortuneChange;
        _tribe_info.Timpact.OnValueChange += OnTimpactChange;
        _tribe_info.Cimpact.OnIntvChange += OnCimpactChange;
        _tribe_info.Repute.OnIntvChange += OnReputeChange;
        _tribe_info.Physic.OnIntvChange += OnPhysicChange;
        _tribe_info.Wisdom.OnIntvChange += OnWisdomChange;
        _tribe_info.Power.OnIntvChange += OnPowerChange;
        // These four sources are not registered as triggers. Their callbacks below turn each one
        // into a queued event named AllocOpen, TechInvent, FigureBreak or BeastLeave, matching
        // handler keys registered further down.
        _tribe_info.FigureInfo.OnAllocOpen += OnAllocOpen;
        _tribe_info.FigureInfo.OnTechInvent += OnTechInvent;
        _tribe_info.AllocInfo.OnFigureBreak += OnFigureBreak;
        _tribe_info.BeastInfo.OnBeastLeave += OnBeastLeave;
        // Ordeal warnings, starts and ends are shown directly through NoticeControl instead of
        // going through the event queue.
        _tribe_info.OrdealInfo.OnOrdealWarn += OnOrdealWarn;
        _tribe_info.OrdealInfo.OnOrdealStart += OnOrdealStart;
        _tribe_info.OrdealInfo.OnOrdealEnd += OnOrdealEnd;

        // Created once here and only started later in StartWork.
        _work_task = TaskService.Instance.CreateTask(WorkThread, WorkFinish, false);

        // for event_trigger
        _event_producer.RegisterTrigger("BornBaby", new BornBabyTrigger(_tribe_info, _event_manager));
        // Each trigger is keyed by a string and built with the tribe info and the event manager,
        // so it can read tribe state and append events to the manager. Where a trigger and a
        // handler both exist for a name, the key strings are identical.
        _event_producer.RegisterTrigger("DeathPhysic", new DeathPhysicTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("DeathAgine", new DeathAgineTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("DeathCold", new DeathColdTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("DeathPlague", new DeathPlagueTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("DeathBeast", new DeathBeastTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("ExpelOlder", new ExpelOlderTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("CatchHuman", new CatchHumanTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SearchGoods", new SearchGoodsTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SearchTribe", new SearchTribeTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("TribeOccur", new TribeOccurTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("DirectPrompt", new DirectPromptTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("OfferPrompt", new OfferPromptTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("AllocPrompt", new AllocPromptTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("AnimalMove", new AnimalMoveTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("BeastCome", new BeastComeTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("BlindDate", new BlindDateTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("ChiefChild", new ChiefChildTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("FigureBreach", new FigureBreachTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("FigureDeath", new FigureDeathTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("ChiefInherit", new ChiefInheritTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("ChiefChildr", new ChiefChildrTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("TribeCustom", new TribeCustomTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("FigureCustom", new FigureCustomTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("NaturalHit", new NaturalHitTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("GodfAppear", new GodfAppearTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("RefugeeJoin", new RefugeeJoinTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("FigureOddity", new FigureOddityTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("FigureAwake", new FigureAwakeTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("ChiefOddity", new ChiefOddityTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("ChiefSeeker", new ChiefSeekerTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("DeathPoison", new DeathPoisonTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("DeathRiver", new DeathRiverTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("DeathHunt", new DeathHuntTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("DeathCollect", new DeathCollectTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("HuntHarvest", new HuntHarvestTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("CollectHarve", new CollectHarveTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("FarmDamage", new FarmDamageTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("BreedDamage", new BreedDamageTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SocialFight", new SocialFightTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SocialBehit", new SocialBehitTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SocialExsort", new SocialExsortTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SocialGive", new SocialGiveTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SocialSwap", new SocialSwapTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SocialAttack", new SocialAttackTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SocialUnAlly", new SocialUnAllyTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SocialAlly", new SocialAllyTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SocialJoin", new SocialJoinTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SocialSeekH", new SocialSeekHTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SocialSeekM", new SocialSeekMTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SocialFlood", new SocialFloodTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SocialCold", new SocialColdTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SocialPlague", new SocialPlagueTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SocialBeast", new SocialBeastTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("SocialAlien", new SocialAlienTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("HavocWarn", new HavocWarnTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("CenturyFlood", new CenturyFloodTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("OrdealFlood", new OrdealFloodTrigger(_tribe_info, _event_manager));
        _event_producer.RegisterTrigger("OrdealAlien", new OrdealAlienTrigger(_tribe_info, _event_manager));

        // for event_handler
        _event_manager.RegisterHandler("TechInvent", new TechInventHandler(_tribe_info, PopupControl, _event_manager));
        // Each handler is keyed by the event name stored in EventInfo._name and receives only the
        // controls its UI needs, such as AllocControl, NoticeControl or BattleControl. A key must
        // equal the name used when the event is appended, as with the four names set by the
        // callbacks further down.
        _event_manager.RegisterHandler("FigureBreak", new FigureBreakHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("AllocOpen", new AllocOpenHandler(_tribe_info, PopupControl, _event_manager, AllocControl));
        _event_manager.RegisterHandler("BornBaby", new BornBabyHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("DeathPhysic", new DeathPhysicHandler(_tribe_info, PopupControl, _event_manager, AllocControl));
        _event_manager.RegisterHandler("DeathAgine", new DeathAgineHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("DeathCold", new DeathColdHandler(_tribe_info, PopupControl, _event_manager, AllocControl));
        _event_manager.RegisterHandler("DeathPlague", new DeathPlagueHandler(_tribe_info, PopupControl, _event_manager, AllocControl));
        _event_manager.RegisterHandler("DeathBeast", new DeathBeastHandler(_tribe_info, PopupControl, _event_manager, AllocControl));
        _event_manager.RegisterHandler("ExpelOlder", new ExpelOlderHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("CatchHuman", new CatchHumanHandler(_tribe_info, PopupControl, _event_manager, AllocControl));
        _event_manager.RegisterHandler("SearchGoods", new SearchGoodsHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("SearchTribe", new SearchTribeHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("TribeOccur", new TribeOccurHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("DirectPrompt", new DirectPromptHandler(_tribe_info, PopupControl, _event_manager, PolicyControl));
        _event_manager.RegisterHandler("OfferPrompt", new OfferPromptHandler(_tribe_info, PopupControl, _event_manager, OfferControl));
        _event_manager.RegisterHandler("AllocPrompt", new AllocPromptHandler(_tribe_info, PopupControl, _event_manager, AllocControl));
        _event_manager.RegisterHandler("AnimalMove", new AnimalMoveHandler(_tribe_info, PopupControl, _event_manager, NoticeControl, AllocControl));
        _event_manager.RegisterHandler("BeastCome", new BeastComeHandler(_tribe_info, PopupControl, _event_manager, NoticeControl, AllocControl));
        _event_manager.RegisterHandler("BeastLeave", new BeastLeaveHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("BlindDate", new BlindDateHandler(_tribe_info, PopupControl, _event_manager, NoticeControl, AllocControl));
        _event_manager.RegisterHandler("ChiefMarry", new ChiefMarryHandler(_tribe_info, PopupControl, _event_manager, MarryControl));
        _event_manager.RegisterHandler("ChiefChild", new ChiefChildHandler(_tribe_info, PopupControl, _event_manager, ChildControl));
        _event_manager.RegisterHandler("FigureBreach", new FigureBreachHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("FigureDeath", new FigureDeathHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("ChiefInherit", new ChiefInheritHandler(_tribe_info, PopupControl, _event_manager, InheritControl));
        _event_manager.RegisterHandler("ChiefChildr", new ChiefChildrHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("TribeCustom", new TribeCustomHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("FigureCustom", new FigureCustomHandler(_tribe_info, PopupControl, _event_manager, AllocControl, NoticeControl));
        _event_manager.RegisterHandler("NaturalHit", new NaturalHitHandler(_tribe_info, PopupControl, _event_manager, NoticeControl, AllocControl));
        _event_manager.RegisterHandler("GodfAppear", new GodfAppearHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("RefugeeJoin", new RefugeeJoinHandler(_tribe_info, PopupControl, _event_manager, AllocControl));
        _event_manager.RegisterHandler("FigureOddity", new FigureOddityHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("FigureAwake", new FigureAwakeHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("ChiefOddity", new ChiefOddityHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("ChiefSeeker", new ChiefSeekerHandler(_tribe_info, PopupControl, _event_manager, AllocControl));
        _event_manager.RegisterHandler("DeathPoison", new DeathPoisonHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("DeathRiver", new DeathRiverHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("DeathHunt", new DeathHuntHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("DeathCollect", new DeathCollectHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("HuntHarvest", new HuntHarvestHandler(_tribe_info, PopupControl, _event_manager, NoticeControl));
        _event_manager.RegisterHandler("CollectHarve", new CollectHarveHandler(_tribe_info, PopupControl, _event_manager, NoticeControl));
        _event_manager.RegisterHandler("FarmDamage", new FarmDamageHandler(_tribe_info, PopupControl, _event_manager, NoticeControl, AllocControl));
        _event_manager.RegisterHandler("BreedDamage", new BreedDamageHandler(_tribe_info, PopupControl, _event_manager, NoticeControl, AllocControl));
        _event_manager.RegisterHandler("SocialFight", new SocialFightHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("SocialBehit", new SocialBehitHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("SocialFightH", new SocialFightHHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("SocialBehitH", new SocialBehitHHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("SocialFightR", new SocialFightRHandler(_tribe_info, PopupControl, _event_manager, NoticeControl, BattleControl, AllocControl));
        _event_manager.RegisterHandler("SocialBehitR", new SocialBehitRHandler(_tribe_info, PopupControl, _event_manager, NoticeControl));
        _event_manager.RegisterHandler("SocialExsort", new SocialExsortHandler(_tribe_info, PopupControl, _event_manager, NoticeControl));
        _event_manager.RegisterHandler("SocialGive", new SocialGiveHandler(_tribe_info, PopupControl, _event_manager, NoticeControl));
        _event_manager.RegisterHandler("SocialSwap", new SocialSwapHandler(_tribe_info, PopupControl, _event_manager, NoticeControl));
        _event_manager.RegisterHandler("SocialAttack", new SocialAttackHandler(_tribe_info, PopupControl, _event_manager, NoticeControl, BattleControl, AllocControl));
        _event_manager.RegisterHandler("SocialUnAlly", new SocialUnAllyHandler(_tribe_info, PopupControl, _event_manager, NoticeControl));
        _event_manager.RegisterHandler("SocialAlly", new SocialAllyHandler(_tribe_info, PopupControl, _event_manager, NoticeControl));
        _event_manager.RegisterHandler("SocialJoin", new SocialJoinHandler(_tribe_info, PopupControl, _event_manager, NoticeControl, AllocControl));
        _event_manager.RegisterHandler("SocialSeekH", new SocialSeekHHandler(_tribe_info, PopupControl, _event_manager, NoticeControl));
        _event_manager.RegisterHandler("SocialSeekM", new SocialSeekMHandler(_tribe_info, PopupControl, _event_manager, NoticeControl));
        _event_manager.RegisterHandler("SocialFlood", new SocialFloodHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("SocialCold", new SocialColdHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("SocialPlague", new SocialPlagueHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("SocialBeast", new SocialBeastHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("SocialAlien", new SocialAlienHandler(_tribe_info, PopupControl, _event_manager));
        _event_manager.RegisterHandler("HavocWarn", new HavocWarnHandler(_tribe_info, PopupControl, _event_manager));
        // The CenturyFlood handler is built with StoryControl where the others take PopupControl.
        _event_manager.RegisterHandler("CenturyFlood", new CenturyFloodHandler(_tribe_info, StoryControl, _event_manager));
        // The two ordeal handlers additionally receive FinishControl, NoticeControl and
        // TechControl.
        _event_manager.RegisterHandler("OrdealFlood", new OrdealFloodHandler(_tribe_info, PopupControl, _event_manager, FinishControl, NoticeControl, TechControl));
        _event_manager.RegisterHandler("OrdealAlien", new OrdealAlienHandler(_tribe_info, PopupControl, _event_manager, FinishControl, NoticeControl, TechControl));
    }

    //-------------------------------------------------------------------------
    // DESC: time callback
    //-------------------------------------------------------------------------

    void OnDayChange()
    {
        // The producer runs before the manager. Triggers hold the event manager, so events they
        // append during this day can be processed by the manager's Work call that follows.
        _event_producer.Work();
        _event_manager.Work();
    }

    void OnMonthChange()
    {
        // Month-level producer update, run once per month change.
        _event_producer.HandleMonth();
    }

    void OnYearChange()
    {
        // Year-level producer update; the year label is refreshed only after it has run.
        _event_producer.HandleYear();

        // refresh the year display
        ViewControl.RefreshYear(_time_manager.CurrentYear);
    }

    //-------------------------------------------------------------------------
    // DESC: tribe_info callback
    //-------------------------------------------------------------------------

    void OnCountChange(int value)
    {
        ViewControl.RefreshCount(value);
    }

    void OnObtfoodChange(int value)
    {
        ViewControl.RefreshObtfood(value);
    }

    void OnUsefoodChange(int value)
    {
        ViewControl.RefreshUsefood(value);
    }
    
    /// <summary>
    /// Only the new value is forwarded and the old one is dropped, as in the attribute callbacks
    /// below.
    /// </summary>
    void OnGodfChange(bool old, bool now)
    {
        ActionControl.RefreshGodf(now);
    }

    void OnFortuneChange(int old, int now)
    {
        ViewControl.RefreshFortune(now);
    }

    void OnTimpactChange(int old, int now)
    {
        ViewControl.RefreshTimpact(now);
    }

    void OnCimpactChange(int old, int now)
    {
        ViewControl.RefreshCimpact(now);
    }

    void OnReputeChange(int old, int now)
    {
        ViewControl.RefreshRepute(now);
    }

    void OnPhysicChange(int old, int now)
    {
        ViewControl.RefreshPhysic(now);
    }

    void OnWisdomChange(int old, int now)
    {
        ViewControl.RefreshWisdom(now);
    }

    void OnPowerChange(int old, int now)
    {
        ViewControl.RefreshPower(now);
    }

    //-------------------------------------------------------------------------
    // DESC: event log
    //-------------------------------------------------------------------------

    void OnAllocOpen(int info)
    {
        // The event comes from the manager's AllocEvent instead of being constructed here. It gets
        // an "id" argument and the name that selects the handler registered in Awake, then is
        // queued with AppendEvent.
        EventInfo temp = _event_manager.AllocEvent();
        temp._args["id"] = info;
        temp._name = "AllocOpen";
        _event_manager.AppendEvent(temp);
    }

    void OnTechInvent(int info)
    {
        // Same pattern as OnAllocOpen. The name must stay equal to the TechInvent handler key.
        EventInfo temp = _event_manager.AllocEvent();
        temp._args["id"] = info;
        temp._name = "TechInvent";
        _event_manager.AppendEvent(temp);
    }

    void OnFigureBreak(int info)
    {
        // Same pattern, keyed to the FigureBreak handler.
        EventInfo temp = _event_manager.AllocEvent();
        temp._args["id"] = info;
        temp._name = "FigureBreak";
        _event_manager.AppendEvent(temp);
    }

    void OnBeastLeave(int info)
    {
        // Same pattern, keyed to the BeastLeave handler.
        EventInfo temp = _event_manager.AllocEvent();
        temp._args["id"] = info;
        temp._name = "BeastLeave";
        _event_manager.AppendEvent(temp);
    }

    //-------------------------------------------------------------------------
    // DESC: event notice
    //-------------------------------------------------------------------------

    void OnOrdealWarn(int info)
    {
        // Builds one notice from the ordeal's description, followed by one line per required
        // technology and one line per advised technology.
        ConfManager cm = ConfManager.Instance;
        FieldTech field_tech = null;
        FieldItem field_item = null;
        // info is the ordeal id, used to look up OrdealItem2s.
        OrdealItem ordeal_item = cm.OrdealItem2s[info];
        string must_t = cm.ShowInfos["OrdealMust"];
        string advice_t = cm.ShowInfos["OrdealAdvice"];
        StringBuilder builder = new StringBuilder(ordeal_item.desc);
        // Example: with musts [3, 7] and advices [5], the content is the description plus three
        // lines. The first two use the must_t format and the third uses advice_t, and each line
        // receives the field name as argument 0 and the technology name as argument 1.
        foreach (int x in ordeal_item.musts)
        {
            // A technology id picks its FieldTech1s entry, and that entry's field id picks the
            // FieldItems entry that supplies the field name.
            field_tech = cm.FieldTech1s[x];
            field_item = cm.FieldItems[field_tech.field];
            builder.Append("\n");
            builder.Append(string.Format(must_t, field_item.name, field_tech.name));
        }
        foreach (int x in ordeal_item.advices)
        {
            field_tech = cm.FieldTech1s[x];
            field_item = cm.FieldItems[field_tech.field];
            builder.Append("\n");
            builder.Append(string.Format(advice_t, field_item.name, field_tech.name));
        }

        // The notice is opened first, then its title and the assembled text are filled in.
        NoticeControl.Show(null);
        NoticeControl.SetTitle(ordeal_item.name);
        NoticeControl.SetContent(builder.ToString());
    }

    void OnOrdealStart(int info)
    {
        ConfManager cm = ConfManager.Instance;
        OrdealItem ordeal_item = cm.OrdealItem2s[info];
        // The start notice is skipped when start_desc equals string.Empty.
        if (ordeal_item.start_desc != string.Empty)
        {
            NoticeControl.Show(null);
            NoticeControl.SetTitle(ordeal_item.name);
            NoticeControl.SetContent(ordeal_item.start_desc);
        }
    }

    void OnOrdealEnd(int info)
    {
        ConfManager cm = ConfManager.Instance;
        OrdealItem ordeal_item = cm.OrdealItem2s[info];
        // The end notice is skipped only when end_desc is null.
        if (ordeal_item.end_desc != null)
        {
            NoticeControl.Show(null);
            NoticeControl.SetTitle(ordeal_item.name);
            NoticeControl.SetContent(ordeal_item.end_desc);
        }
    }

    //-------------------------------------------------------------------------
    // DESC: Main_Logic
    //-------------------------------------------------------------------------

    IEnumerator WorkThread()
    {
        // The first yield delays the loop by one frame, and the year is read after that frame.
        yield return null;
        int year = _time_manager.CurrentYear;
        // One TimeManager.Work call runs per frame until CurrentYear differs from the year
        // captured above. One run of this coroutine therefore covers the rest of the current
        // in-game year.
        while (year == _time_manager.CurrentYear)
        {
            _time_manager.Work();
            yield return null;
        }
    }

    /// <summary>
    /// manual is supplied by the task service; the reset-and-save branch runs only when it is
    /// false.
    /// </summary>
    void WorkFinish(bool manual)
    {
        // when year_end, automatic save once
        if (!manual)
        {
            // ResetAlloc runs before SaveData, so the saved tribe data already holds the reset
            // allocation.
            _tribe_info.AllocInfo.ResetAlloc();
            SaveData();
        }
        // The working indicator is cleared in both cases, manual or not.
        ViewControl.RefreshWork(false);
    }

    //-------------------------------------------------------------------------
    // DESC: for control
    //-------------------------------------------------------------------------

    public void StartWork()
    {
        // first record
        ViewControl.AppendRecord(_time_manager.CurrentYear);

        // begin to play
        ViewControl.RefreshWork(true);
        // The first year record is appended and the view is switched to working before the task
        // starts. Godf is then set to false, and OnGodfChange, subscribed in Awake, repaints
        // ActionControl from any change it reports.
        _work_task.Start();

        // reset godf status after start work
        _tribe_info.Godf.Update(false);
    }

    public void ContiWork()
    {
        // Resumes the same task that PauseWork suspends.
        _work_task.Conti();
    }

    public void PauseWork()
    {
        _work_task.Pause();
    }

    public void StopWork()
    {
        // The task and the event manager are both stopped. HandleEnd and HandleReopen call this
        // before leaving the view.
        _work_task.Stop();
        _event_manager.Stop();
    }

    public void SaveData()
    {
        // concrete data
        Hashtable table = new Hashtable();

        // info from time manager
        table["year"] = _time_manager.CurrentYear;
        // The date is stored as three separate keys, and StartOld reads back exactly these three.
        table["month"] = _time_manager.CurrentMonth;
        table["day"] = _time_manager.CurrentDay;

        // info from tribe
        table["tribe"] = _tribe_info.Pack();

        // save to mgr
        GameControl.Instance.DataManager.SaveGame(MiniJson.jsonEncode(table));
        // Achievement progress is saved on every SaveData call, including the automatic year-end
        // save and the immediate save in StartNew.
        GameControl.Instance.AchievManager.Save();
    }

    public void StartOld(Hashtable table)
    {
        // Open forms are hidden before any state is reinitialised.
        ResetPanel();

        // Each value is converted through its text with int.Parse, so any numeric type the decoded
        // table holds works as long as it prints as an integer. A missing key yields null, and
        // calling ToString on it throws.
        int year = int.Parse(table["year"].ToString());
        int month = int.Parse(table["month"].ToString());
        int day = int.Parse(table["day"].ToString());
        _time_manager.Init(year, month, day);
        _tribe_info.Init(table["tribe"] as Hashtable);
        // Both event objects are reset only after the calendar and tribe are set. HandleYear and
        // HandleMonth then run once for the loaded date, because the year and month callbacks fire
        // only when the date changes.
        _event_manager.Reset();
        _event_producer.Reset();
        _event_producer.HandleYear();
        _event_producer.HandleMonth();

        // The views are repainted from the restored state, then the banner is shown.
        InitLayout();
        ShowBanner();
    }

    public void StartNew(BornData data)
    {
        ResetPanel();

        // A new game starts on the date configured in GlobalInfos.
        int year = ConfManager.Instance.GlobalInfos["StartYear"];
        int month = ConfManager.Instance.GlobalInfos["StartMonth"];
        int day = ConfManager.Instance.GlobalInfos["StartDay"];
        _time_manager.Init(year, month, day);
        // The tribe is built from the born data instead of a saved table. After that, the event
        // objects are reset and primed exactly as in StartOld.
        _tribe_info.Init(data);
        _event_manager.Reset();
        _event_producer.Reset();
        _event_producer.HandleYear();
        _event_producer.HandleMonth();

        // save it immediately
        SaveData();
        // The save above gives a new game a stored state before any play. Layout and banner
        // follow, as in StartOld.
        InitLayout();
        ShowBanner();
    }

    public void HandleEnd(EndingType type, int id = -1)
    {
        // Play and events stop, and the banner is hidden, before the view changes to the ending.
        StopWork();
        HideBanner();

        // repass carries the ending type as an int and the id, which stays -1 when the caller
        // gives none. The tribe's TotalCount is then recorded as the Long statistic.
        Hashtable repass = new Hashtable();
        repass["type"] = (int)type;
        repass["id"] = id;
        // update the bornmgr
        GameControl.Instance.BornManager.AddFinish();
        // update the achiev
        GameControl.Instance.AchievManager.SetStat(Stat.Long, _tribe_info.TotalCount);
        // into ending
        GameControl.Instance.ChangeView(GameView.Ending, repass);
    }

    public void HandleReopen(int ad_kind)
    {
        // Same shutdown as HandleEnd, but it counts a reopen and passes ad_kind straight to the
        // Create view.
        StopWork();
        HideBanner();
        GameControl.Instance.BornManager.AddReopen();
        GameControl.Instance.ChangeView(GameView.Create, ad_kind);
    }

    public void ShowBanner()
    {
        // Only the author display is switched on here.
        ViewControl.RefreshAuthor(true);
    }

    public void HideBanner()
    {
        // Hiding also asks AdsControl to hide the ad banner, not just the author display.
        AdsControl.Instance.HideBanner();
        ViewControl.RefreshAuthor(false);
    }

    //-------------------------------------------------------------------------
    // DESC: restore layouts
    //-------------------------------------------------------------------------

    void InitLayout()
    {
        // The controls are initialised and then every displayed value is pushed once, because the
        // change callbacks fire only on later changes.
        ViewControl.Init();
        ActionControl.Init();

        // name & count
        ViewControl.RefreshName(_tribe_info.Name.Value);
        ViewControl.RefreshCount(_tribe_info.TotalCount);
        // time
        ViewControl.RefreshYear(_time_manager.CurrentYear);
        // base
        ViewControl.RefreshFortune(_tribe_info.Fortune.Value);
        ViewControl.RefreshTimpact(_tribe_info.Timpact.Value);
        // These five show Intv, matching the values their OnIntvChange callbacks display.
        ViewControl.RefreshCimpact(_tribe_info.Cimpact.Intv);
        ViewControl.RefreshRepute(_tribe_info.Repute.Intv);
        ViewControl.RefreshPhysic(_tribe_info.Physic.Intv);
        ViewControl.RefreshWisdom(_tribe_info.Wisdom.Intv);
        ViewControl.RefreshPower(_tribe_info.Power.Intv);
        // food
        ViewControl.RefreshObtfood((int)_tribe_info.GetObtFood());
        ViewControl.RefreshUsefood((int)_tribe_info.GetUseFood());
        // action
        ActionControl.RefreshGodf(_tribe_info.Godf.Value);
    }

    void ResetPanel()
    {
        // Requires a child named ShowPanel. If it is absent, Find returns null and reading
        // gameObject throws.
        GameObject panel = transform.Find("ShowPanel").gameObject;
        // Passing false excludes inactive objects, so only forms on active objects are hidden.
        FormControl[] formctrls = panel.GetComponentsInChildren<FormControl>(false);
        foreach (var x in formctrls)
        {
            x.Hide();
        }
    }
}
