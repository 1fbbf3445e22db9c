/*
 * Holds all configuration tables as one shared instance reached through Instance. The constructor
 * only creates empty collections. Init then loads one JSON text asset per table from Resources
 * under Config/, decodes it with MiniJson into Hashtable rows, and stores each row in a list, in a
 * dictionary keyed by one of its fields, or in nested groups. Some tables are stored two or three
 * times under different keys or in grade order. After loading, the Get methods map a value onto
 * the row whose inclusive range holds it, and the Rand methods draw counts and names through
 * UnityEngine.Random. All tables are public mutable fields shared by every caller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TribeMaster.Conf
{
    /// <summary>
    /// 配置管理器
    /// </summary>
    public class ConfManager
    {
        /// <summary>
        /// The single shared object. It stays null until Instance is first read and then keeps that
        /// object for the rest of the run. Nothing in this class resets it, so whatever Init loads
        /// stays in memory as long as the process does.
        /// </summary>
        static ConfManager _instance;
        /// <summary>
        /// 出生村庄
        /// </summary>
        public List<string> BornPlots;
        /// <summary>
        /// 出生物品
        /// </summary>
        public Dictionary<int, BornItem> BornItems;
        /// <summary>
        /// 出生悬念
        /// </summary>
        public Dictionary<int, List<BornDesc>> BornDescs;
        /// <summary>
        /// 出生随机
        /// </summary>
        public Dictionary<int, List<BornRand>> BornRands;
        /// <summary>
        /// 弹出通知
        /// </summary>
        public Dictionary<string, PopupInfo> PopupInfos;
        /// <summary>
        /// 全局通知
        /// </summary>
        public Dictionary<string, int> GlobalInfos;
        /// <summary>
        /// 显示通知
        /// </summary>
        public Dictionary<string, string> ShowInfos;
        /// <summary>
        /// 显示年月
        /// </summary>
        public Dictionary<int, string> ShowDates;
        /// <summary>
        /// 显示年记录
        /// </summary>
        public Dictionary<int, string> ShowYears;
        /// <summary>
        /// 触发固定
        /// </summary>
        public List<TriggerFixed> TriggerFixeds;
        /// <summary>
        /// 触发随机1
        /// </summary>
        public List<TriggerRand1> TriggerRand1s;
        /// <summary>
        /// 触发随机2
        /// </summary>
        public List<TriggerRand2> TriggerRand2s;
        /// <summary>
        /// 部落姓名
        /// </summary>
        public List<string> TribeNames;
        /// <summary>
        /// 部落属性
        /// </summary>
        public Dictionary<string, TribeItem> TribeItems;
        /// <summary>
        /// 部落等级
        /// </summary>
        public Dictionary<int, TribeLevel> TribeLevels;
        /// <summary>
        /// 部落财富
        /// </summary>
        public List<TribeFortune> TribeFortunes;
        /// <summary>
        /// 部落声望
        /// </summary>
        public List<TribeRepute> TribeReputes;
        /// <summary>
        /// 部落力量
        /// </summary>
        public List<TribeImpact> TribeImpacts;
        /// <summary>
        /// 部落体力
        /// </summary>
        public List<TribePhysic> TribePhysics;
        /// <summary>
        /// 部落智慧
        /// </summary>
        public List<TribeWisdom> TribeWisdoms;
        /// <summary>
        /// 部落训练
        /// </summary>
        public List<TribeTrain> TribeTrains;
        /// <summary>
        /// 人物姓名
        /// </summary>
        public List<string> FigureNames;
        /// <summary>
        /// 人物属性
        /// </summary>
        public Dictionary<int, FigureItem> FigureItems;
        /// <summary>
        /// 人物类型
        /// </summary>
        public Dictionary<int, FigureType> FigureTypes;
        /// <summary>
        /// 部落人口
        /// </summary>
        public Dictionary<int, SectionAge> SectionAges;
        /// <summary>
        /// 人物饥饿
        /// </summary>
        public List<SectionFood> SectionFoods;
        /// <summary>
        /// 人物智慧
        /// </summary>
        public List<SectionQuiz> SectionQuizs;
        /// <summary>
        /// 耕种属性
        /// </summary>
        public Dictionary<int, FieldItem> FieldItems;
        /// <summary>
        /// 耕种科技
        /// </summary>
        public Dictionary<int, FieldTech> FieldTech1s;
        /// <summary>
        /// Holds the same FieldTech rows as FieldTech1s, grouped by their field value in file
        /// order. InitFieldTech fills both in one pass. A row whose id repeats an earlier id
        /// replaces that row in FieldTech1s but is still appended to its group here, so the two
        /// tables can disagree in count.
        /// </summary>
        public Dictionary<int, List<FieldTech>> FieldTech2s;
        /// <summary>
        /// 物品属性
        /// </summary>
        public Dictionary<int, GoodsItem> GoodsItem1s;
        /// <summary>
        /// Holds the same GoodsItem rows as GoodsItem1s, grouped by their type value. Each group
        /// keeps file order and is created only when its first row appears. A type with no goods
        /// therefore has no key, and callers must test with ContainsKey before indexing.
        /// </summary>
        public Dictionary<int, List<GoodsItem>> GoodsItem2s;
        /// <summary>
        /// 社交属性
        /// </summary>
        public Dictionary<string, SocialItem> SocialItems;
        /// <summary>
        /// 社交计算
        /// </summary>
        public Dictionary<int, List<SocialCalc>> SocialCalcs;
        /// <summary>
        /// 社交帮助
        /// </summary>
        public Dictionary<int, List<SocialHelp>> SocialHelps;
        /// <summary>
        /// 社交返回
        /// </summary>
        public Dictionary<string, Dictionary<int, List<SocialBack>>> SocialBacks;
        /// <summary>
        /// 社交听闻
        /// </summary>
        public Dictionary<int, SocialAsset> SocialAssets;
        /// <summary>
        /// 社交功能
        /// </summary>
        public Dictionary<string, SocialHandle> SocialHandles;
        /// <summary>
        /// 社交进攻
        /// </summary>
        public List<SocialAttack> SocialAttacks;
        /// <summary>
        /// 灾异属性
        /// </summary>
        public Dictionary<int, OddityItem> OddityItems;
        /// <summary>
        /// 家畜属性
        /// </summary>
        public Dictionary<int, AnimalItem> AnimalItems;
        /// <summary>
        /// 植物属性
        /// </summary>
        public Dictionary<int, VgtableItem> VgtableItems;
        /// <summary>
        /// 战斗属性
        /// </summary>
        public Dictionary<int, BehitItem> BehitItems;
        /// <summary>
        /// Loss rows grouped by their level value. InitBehitLoss fills it, and Init calls that
        /// method among the social tables rather than next to InitBehitItem. A level with no rows
        /// has no key here.
        /// </summary>
        public Dictionary<int, List<BehitLoss>> BehitLosss;
        /// <summary>
        /// 狩猎落地
        /// </summary>
        public Dictionary<int, BeastItem> BeastItem1s;
        /// <summary>
        /// Holds the same BeastItem rows as BeastItem1s, grouped by their kind value in file order.
        /// A row whose id repeats an earlier id replaces that row in BeastItem1s but stays in its
        /// group here as well.
        /// </summary>
        public Dictionary<int, List<BeastItem>> BeastItem2s;
        /// <summary>
        /// One BeastKind per kind value. It uses the same kind field that BeastItem2s groups on,
        /// and when two rows share a kind the later row replaces the earlier one.
        /// </summary>
        public Dictionary<int, BeastKind> BeastKinds;
        /// <summary>
        /// 狩猎战斗
        /// </summary>
        public Dictionary<int, Dictionary<int, List<BeastFight>>> BeastFights;
        /// <summary>
        /// 战斗描述
        /// </summary>
        public Dictionary<string, string> FightDescs;
        /// <summary>
        /// 战斗类型
        /// </summary>
        public Dictionary<int, FightType> FightTypes;
        /// <summary>
        /// 战斗计算
        /// </summary>
        public Dictionary<int, List<FightCalc>> FightCalcs;
        /// <summary>
        /// 战斗增减
        /// </summary>
        public Dictionary<int, List<FightGain>> FightGains;
        /// <summary>
        /// 献礼属性
        /// </summary>
        public Dictionary<int, OfferItem> OfferItem1s;
        /// <summary>
        /// Holds the same OfferItem rows as OfferItem1s as one list in ascending grade order.
        /// InitOfferItem re-sorts the list after every append.
        /// </summary>
        public List<OfferItem> OfferItem2s;
        /// <summary>
        /// 功能计算
        /// </summary>
        public Dictionary<string, List<EventCalc>> EventCalcs;
        /// <summary>
        /// 功能返回
        /// </summary>
        public Dictionary<string, Dictionary<int, List<EventBack>>> EventBacks;
        /// <summary>
        /// 政令属性
        /// </summary>
        public Dictionary<int, PolicyItem> PolicyItem1s;
        /// <summary>
        /// Holds the same PolicyItem rows as PolicyItem1s as one list in ascending grade order.
        /// InitPolicyItem re-sorts it after every append, in the same way as OfferItem2s.
        /// </summary>
        public List<PolicyItem> PolicyItem2s;
        /// <summary>
        /// 政令选项
        /// </summary>
        public Dictionary<int, Dictionary<int, PolicyOpt>> PolicyOpts;
        /// <summary>
        /// 物资来源
        /// </summary>
        public Dictionary<int, SourceItem> SourceItems;
        /// <summary>
        /// 功能属性
        /// </summary>
        public Dictionary<int, ActiveItem> ActiveItems;
        /// <summary>
        /// 功能实现
        /// </summary>
        public Dictionary<string, ActiveFunc> ActiveFuncs;
        /// <summary>
        /// 广告类型
        /// </summary>
        public Dictionary<int, AdvertKind> AdvertKinds;
        /// <summary>
        /// 生育计算
        /// </summary>
        public Dictionary<int, Dictionary<int, Dictionary<int, ChildCalc>>> ChildCalcs;
        /// <summary>
        /// 生育字段
        /// </summary>
        public Dictionary<int, List<ChildField>> ChildFields;
        /// <summary>
        /// 死亡年龄
        /// </summary>
        public List<DeathAgine> DeathAgines;
        /// <summary>
        /// 随机物品
        /// </summary>
        public Dictionary<int, List<RandomGoods>> RandomGoodss;
        /// <summary>
        /// 随机部落
        /// </summary>
        public Dictionary<int, List<RandomTribe1>> RandomTribe1s;
        /// <summary>
        /// 随机人物1
        /// </summary>
        public List<RandomFigure1> RandomFigure1s;
        /// <summary>
        /// 随机人物2
        /// </summary>
        public Dictionary<int, List<RandomFigure2>> RandomFigure2s;
        /// <summary>
        /// 随机人物3
        /// </summary>
        public Dictionary<int, List<RandomFigure3>> RandomFigure3s;
        /// <summary>
        /// 随机人群1
        /// </summary>
        public Dictionary<int, List<RandomPeople1>> RandomPeople1s;
        /// <summary>
        /// 随机人群2
        /// </summary>
        public Dictionary<int, List<RandomPeople2>> RandomPeople2s;
        /// <summary>
        /// 随机猎物
        /// </summary>
        public Dictionary<int, List<RandomBeast>> RandomBeasts;
        /// <summary>
        /// 随机割地
        /// </summary>
        public Dictionary<int, Dictionary<int, RandomBreak>> RandomBreaks;
        /// <summary>
        /// 随机怀孕
        /// </summary>
        public Dictionary<int, Dictionary<int, RandomChild>> RandomChilds;
        /// <summary>
        /// 家畜转换
        /// </summary>
        public Dictionary<int, List<AnimalMove>> AnimalMoves;
        /// <summary>
        /// 成就种类
        /// </summary>
        public Dictionary<int, AchievKind> AchievKind1s;
        /// <summary>
        /// Holds the same AchievKind rows as AchievKind1s, grouped by their stat value in file
        /// order. AchievKind1s keeps one row per kind, but rows here are never replaced.
        /// </summary>
        public Dictionary<int, List<AchievKind>> AchievKind2s;
        /// <summary>
        /// Holds every AchievKind row in one list in ascending grade order. Duplicate kinds stay in
        /// this list even when AchievKind1s keeps only the last of them.
        /// </summary>
        public List<AchievKind> AchievKind3s;
        /// <summary>
        /// 成就条件
        /// </summary>
        public Dictionary<int, AchievItem> AchievItem1s;
        /// <summary>
        /// Holds the same AchievItem rows as AchievItem1s, grouped by their kind value.
        /// AchievItem1s is keyed by id instead.
        /// </summary>
        public Dictionary<int, List<AchievItem>> AchievItem2s;
        /// <summary>
        /// 城市姓名
        /// </summary>
        public List<string> CityNames;
        /// <summary>
        /// 联盟姓名
        /// </summary>
        public List<string> PersonNames;
        /// <summary>
        /// 首领等级
        /// </summary>
        public List<LegendItem> LegendItem1s;
        /// <summary>
        /// Holds the same LegendItem rows as LegendItem1s, keyed by id. LegendItem1s keeps them in
        /// grade order. A repeated id leaves the later row here but keeps both rows in the sorted
        /// list.
        /// </summary>
        public Dictionary<int, LegendItem> LegendItem2s;
        /// <summary>
        /// 辅助属性
        /// </summary>
        public Dictionary<string, AssistItem> AssistItems;
        /// <summary>
        /// 结局种类
        /// </summary>
        public Dictionary<int, EndingItem> EndingItems;
        /// <summary>
        /// 结局洪水
        /// </summary>
        public Dictionary<int, List<EndingFlood>> EndingFloods;
        /// <summary>
        /// 结局预警
        /// </summary>
        public Dictionary<int, EndingWarn> EndingWarns;
        /// <summary>
        /// 磨难时间
        /// </summary>
        public Dictionary<int, OrdealTime> OrdealTimes;
        /// <summary>
        /// 磨难种类
        /// </summary>
        public Dictionary<int, List<OrdealItem>> OrdealItem1s;
        /// <summary>
        /// Keyed by id, one row per id. In this pair the grouped table is OrdealItem1s, which
        /// groups by index, and the keyed table is the 2s one. That is the reverse of the FieldTech
        /// and GoodsItem pairs.
        /// </summary>
        public Dictionary<int, OrdealItem> OrdealItem2s;
        /// <summary>
        /// 磨难资源
        /// </summary>
        public Dictionary<int, List<OrdealEffect>> OrdealEffects;
        /// <summary>
        /// 磨难交往
        /// </summary>
        public Dictionary<int, Dictionary<int, List<OrdealSocial>>> OrdealSocials;
        /// <summary>
        /// 磨难战斗
        /// </summary>
        public Dictionary<int, List<OrdealFight>> OrdealFights;
        /// <summary>
        /// 磨难死亡
        /// </summary>
        public Dictionary<int, List<OrdealDeath>> OrdealDeaths;
        /// <summary>
        /// 磨难饥饿
        /// </summary>
        public Dictionary<int, List<OrdealFood>> OrdealFoods;
        /// <summary>
        /// 新手功能
        /// </summary>
        public Dictionary<string, GuideFunc> GuideFuncs;
        /// <summary>
        /// 新手模式
        /// </summary>
        public Dictionary<string, GuideMode> GuideModes;
        /// <summary>
        /// 游戏模式
        /// </summary>
        public Dictionary<int, ModeItem> ModeItems;
        /// <summary>
        /// 兑换码
        /// </summary>
        public Dictionary<int, HykbRedeem> HykbRedeems;
        /// <summary>
        /// A two-level table: the row's key string, then its integer code, with one row per key and
        /// code pair. It is filled by InitHykbRecode alongside HykbRedeems, which is keyed by kind.
        /// </summary>
        public Dictionary<string, Dictionary<int, HykbRecode>> HykbRecodes;

        /// <summary>
        /// The constructor is private, so the Instance getter is the only place an object is made.
        /// It allocates the tables and loads nothing. Loading is left to Init.
        /// </summary>
        ConfManager()
        {
            // Every table starts empty rather than null, so a read before Init finds nothing
            // instead of throwing. For example, RandCityName returns an empty string,
            // RandTribeCount returns 0, and GetTribeLevel returns null.
            BornPlots = new List<string>();
            BornItems = new Dictionary<int, BornItem>();
            BornDescs = new Dictionary<int, List<BornDesc>>();
            BornRands = new Dictionary<int, List<BornRand>>();

            // Notification and display tables. Three of them hold plain strings or ints taken
            // straight from two JSON columns, and they are filled without row classes.
            PopupInfos = new Dictionary<string, PopupInfo>();
            GlobalInfos = new Dictionary<string, int>();
            ShowInfos = new Dictionary<string, string>();
            ShowDates = new Dictionary<int, string>();
            ShowYears = new Dictionary<int, string>();

            // The trigger tables are plain lists. Their loaders keep every row in file order and
            // use no key.
            TriggerFixeds = new List<TriggerFixed>();
            TriggerRand1s = new List<TriggerRand1>();
            TriggerRand2s = new List<TriggerRand2>();

            // Tribe tables. TribeNames, TribeItems and TribeLevels are keyed or plain, while the
            // six lists after them are range tables that the matching Get method scans in list
            // order.
            TribeNames = new List<string>();
            TribeItems = new Dictionary<string, TribeItem>();
            TribeLevels = new Dictionary<int, TribeLevel>();
            TribeFortunes = new List<TribeFortune>();
            TribeReputes = new List<TribeRepute>();
            TribeImpacts = new List<TribeImpact>();
            TribePhysics = new List<TribePhysic>();
            TribeWisdoms = new List<TribeWisdom>();
            TribeTrains = new List<TribeTrain>();

            // Figure and population tables. SectionFoods and SectionQuizs are range tables scanned
            // by GetSectionFood and GetSectionQuiz, which match on two ranges at once.
            FigureNames = new List<string>();
            FigureItems = new Dictionary<int, FigureItem>();
            FigureTypes = new Dictionary<int, FigureType>();
            SectionAges = new Dictionary<int, SectionAge>();
            SectionFoods = new List<SectionFood>();
            SectionQuizs = new List<SectionQuiz>();

            FieldItems = new Dictionary<int, FieldItem>();
            FieldTech1s = new Dictionary<int, FieldTech>();
            FieldTech2s = new Dictionary<int, List<FieldTech>>();

            GoodsItem1s = new Dictionary<int, GoodsItem>();
            GoodsItem2s = new Dictionary<int, List<GoodsItem>>();
            SocialItems = new Dictionary<string, SocialItem>();
            SocialCalcs = new Dictionary<int, List<SocialCalc>>();
            SocialHelps = new Dictionary<int, List<SocialHelp>>();
            // Only the outer dictionary of each nested table is created here. The inner
            // dictionaries and lists are added by the matching loader the first time a key
            // appears, so no inner collection is ever empty.
            SocialBacks = new Dictionary<string, Dictionary<int, List<SocialBack>>>();
            SocialAssets = new Dictionary<int, SocialAsset>();
            SocialHandles = new Dictionary<string, SocialHandle>();
            SocialAttacks = new List<SocialAttack>();

            OddityItems = new Dictionary<int, OddityItem>();
            AnimalItems = new Dictionary<int, AnimalItem>();
            VgtableItems = new Dictionary<int, VgtableItem>();
            BehitItems = new Dictionary<int, BehitItem>();
            BehitLosss = new Dictionary<int, List<BehitLoss>>();
            BeastItem1s = new Dictionary<int, BeastItem>();
            BeastItem2s = new Dictionary<int, List<BeastItem>>();
            BeastKinds = new Dictionary<int, BeastKind>();
            // BeastFights also starts as an empty outer dictionary. InitBeastFight adds a handle
            // level and then a section level beneath it as rows arrive.
            BeastFights = new Dictionary<int, Dictionary<int, List<BeastFight>>>();
            FightDescs = new Dictionary<string, string>();
            FightTypes = new Dictionary<int, FightType>();
            FightCalcs = new Dictionary<int, List<FightCalc>>();
            FightGains = new Dictionary<int, List<FightGain>>();

            OfferItem1s = new Dictionary<int, OfferItem>();
            // Sorted lists such as this one start empty. Their loaders re-sort them after each
            // append, so they are in grade order only once Init has returned.
            OfferItem2s = new List<OfferItem>();

            EventCalcs = new Dictionary<string, List<EventCalc>>();
            EventBacks = new Dictionary<string, Dictionary<int, List<EventBack>>>();

            PolicyItem1s = new Dictionary<int, PolicyItem>();
            PolicyItem2s = new List<PolicyItem>();
            PolicyOpts = new Dictionary<int, Dictionary<int, PolicyOpt>>();

            SourceItems = new Dictionary<int, SourceItem>();
            ActiveItems = new Dictionary<int, ActiveItem>();
            ActiveFuncs = new Dictionary<string, ActiveFunc>();
            AdvertKinds = new Dictionary<int, AdvertKind>();

            // Three levels deep: father, then mother, then field. Each level is created on demand
            // by InitChildCalc, and the innermost level holds a single row, not a list.
            ChildCalcs = new Dictionary<int, Dictionary<int, Dictionary<int, ChildCalc>>>();
            ChildFields = new Dictionary<int, List<ChildField>>();
            DeathAgines = new List<DeathAgine>();

            RandomGoodss = new Dictionary<int, List<RandomGoods>>();
            RandomTribe1s = new Dictionary<int, List<RandomTribe1>>();
            RandomFigure1s = new List<RandomFigure1>();
            RandomFigure2s = new Dictionary<int, List<RandomFigure2>>();
            RandomFigure3s = new Dictionary<int, List<RandomFigure3>>();
            RandomPeople1s = new Dictionary<int, List<RandomPeople1>>();
            RandomPeople2s = new Dictionary<int, List<RandomPeople2>>();
            RandomBeasts = new Dictionary<int, List<RandomBeast>>();
            // RandomBreaks and RandomChilds map a fortune key to an inner dictionary of single
            // rows, not lists. Their loaders keep only the last row for a repeated inner key.
            RandomBreaks = new Dictionary<int, Dictionary<int, RandomBreak>>();
            RandomChilds = new Dictionary<int, Dictionary<int, RandomChild>>();

            AnimalMoves = new Dictionary<int, List<AnimalMove>>();

            // AchievKind rows end up in three tables at once: keyed by kind, grouped by stat, and
            // sorted by grade. The item table beside them is split by id and by kind.
            AchievKind1s = new Dictionary<int, AchievKind>();
            AchievKind2s = new Dictionary<int, List<AchievKind>>();
            AchievKind3s = new List<AchievKind>();
            AchievItem1s = new Dictionary<int, AchievItem>();
            AchievItem2s = new Dictionary<int, List<AchievItem>>();

            CityNames = new List<string>();
            PersonNames = new List<string>();
            LegendItem1s = new List<LegendItem>();
            LegendItem2s = new Dictionary<int, LegendItem>();

            AssistItems = new Dictionary<string, AssistItem>();

            EndingItems = new Dictionary<int, EndingItem>();
            EndingFloods = new Dictionary<int, List<EndingFlood>>();
            EndingWarns = new Dictionary<int, EndingWarn>();

            // Ordeal tables. Most are keyed or grouped by ordeal_id, and OrdealSocials adds a
            // level step under that id.
            OrdealTimes = new Dictionary<int, OrdealTime>();
            OrdealItem1s = new Dictionary<int, List<OrdealItem>>();
            OrdealItem2s = new Dictionary<int, OrdealItem>();
            OrdealEffects = new Dictionary<int, List<OrdealEffect>>();
            OrdealSocials = new Dictionary<int, Dictionary<int, List<OrdealSocial>>>();
            OrdealFights = new Dictionary<int, List<OrdealFight>>();
            OrdealDeaths = new Dictionary<int, List<OrdealDeath>>();
            OrdealFoods = new Dictionary<int, List<OrdealFood>>();

            GuideFuncs = new Dictionary<string, GuideFunc>();
            GuideModes = new Dictionary<string, GuideMode>();
            ModeItems = new Dictionary<int, ModeItem>();
            HykbRedeems = new Dictionary<int, HykbRedeem>();
            // The last nested table. InitHykbRecode adds its inner dictionaries per key.
            HykbRecodes = new Dictionary<string, Dictionary<int, HykbRecode>>();
        }

        /// <summary>
        /// Creates the object on the first read and returns that same object on every later read.
        /// Reading Instance does not call Init, so code that reads tables before Init has run sees
        /// only the empty collections made by the constructor.
        /// </summary>
        public static ConfManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ConfManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Fills every table by calling one loader per table in the order listed. List tables are
        /// appended to and keyed tables are assigned by key. A second call would therefore double
        /// list tables such as TribeNames and the grouped lists, while plain keyed entries end with
        /// the same values. A missing asset or an unparsable value throws inside its loader, and
        /// the tables listed after it stay empty.
        /// </summary>
        public void Init()
        {
            // Birth tables. BornPlots holds only strings, BornItems is keyed by id, and the other
            // two group rows by level and by id.
            InitBornPlot();
            InitBornItem();
            InitBornDesc();
            InitBornRand();

            // Display tables. GlobalInfos parses its values as integers, so it is the first point
            // in Init where a malformed number can throw.
            InitPopupInfo();
            InitGlobalInfo();
            InitShowInfo();
            InitShowDate();
            InitShowYear();

            // The three trigger lists keep every row with no key.
            InitTriggerFixed();
            InitTriggerRand1();
            InitTriggerRand2();

            // Tribe tables. The range lists filled here are the ones GetTribeFortune,
            // GetTribeRepute, GetTribeImpact, GetTribePhysic, GetTribeWisdom and GetTribeTrain
            // scan later.
            InitTribeName();
            InitTribeItem();
            InitTribeLevel();
            InitTribeFortune();
            InitTribeRepute();
            InitTribeImpact();
            InitTribePhysic();
            InitTribeWisdom();
            InitTribeTrain();

            // Figure tables. SectionAges feeds RandPeopleSex, and the food and quiz lists feed the
            // two-range Get methods.
            InitFigureName();
            InitFigureItem();
            InitFigureType();
            InitSectionAge();
            InitSectionFood();
            InitSectionQuiz();

            // InitFieldTech fills both FieldTech1s and FieldTech2s from a single asset.
            InitFieldItem();
            InitFieldTech();

            // Goods and social tables. InitBehitLoss sits in this group, but in the shown loaders
            // each method reads only its own asset and writes only its own field.
            InitGoodsItem();
            InitSocialItem();
            InitSocialCalc();
            InitSocialHelp();
            InitSocialBack();
            InitBehitLoss();
            InitSocialAsset();
            InitSocialHandle();
            InitSocialAttack();

            // Oddity, animal, plant, combat and hunting tables. RandomBeast, RandomBreak and
            // RandomChild are loaded here rather than with the other random tables further down.
            InitOddityItem();
            InitAnimalItem();
            InitVgtableItem();
            InitBehitItem();
            InitBeastItem();
            InitBeastKind();
            InitRandomBeast();
            InitRandomBreak();
            InitRandomChild();
            InitBeastFight();
            InitFightDesc();
            InitFightType();
            InitFightCalc();
            InitFightGain();

            // One asset fills both the id-keyed OfferItem table and the grade-sorted OfferItem
            // table.
            InitOfferItem();

            // The event tables are keyed by strings: a plain group for the calc rows and a
            // key-then-handle table for the back rows.
            InitEventCalc();
            InitEventBack();

            // Policy items come first, then the per-item options keyed by item id and option
            // number.
            InitPolicyItem();
            InitPolicyOpt();

            // Source, active, function and advert tables, each keyed by a single field.
            InitSourceItem();
            InitActiveItem();
            InitActiveFunc();
            InitAdvertKind();

            // Birth and death tables. DeathAgines is the range list that GetDeathAgine scans.
            InitChildCalc();
            InitChildField();
            InitDeathAgine();

            // Random tables. All except RandomFigure1s group rows by their fortune value.
            // RandomFigure1s is a plain list.
            InitRandomGoods();
            InitRandomTribe1();
            InitRandomFigure1();
            InitRandomFigure2();
            InitRandomFigure3();
            InitRandomPeople1();
            InitRandomPeople2();

            // Animal move rows, grouped by section.
            InitAnimalMove();

            // Achievement kinds, then achievement items.
            InitAchievKind();
            InitAchievItem();

            // Name lists for RandCityName and RandPersonName, then the legend tables.
            InitCityName();
            InitPersonName();
            InitLegendItem();

            // Assist rows, keyed by key string.
            InitAssistItem();

            // Ending tables: by type, grouped by step, and keyed by year.
            InitEndingItem();
            InitEndingFlood();
            InitEndingWarn();

            // The ordeal tables, mostly keyed or grouped by ordeal_id.
            InitOrdealTime();
            InitOrdealItem();
            InitOrdealEffect();
            InitOrdealSocial();
            InitOrdealFight();
            InitOrdealDeath();
            InitOrdealFood();

            // Guide, mode and redeem tables. InitHykbRecode comes last and builds the two-level
            // key and code table.
            InitGuideFunc();
            InitGuideMode();
            InitModeItem();
            InitHykbRedeem();
            InitHykbRecode();
        }

        /// <summary>
        /// The integer form of UnityEngine.Random.Range. The minimum is included and the maximum is
        /// excluded, so Random(0, 3) returns 0, 1 or 2. RandTribeCount, RandPeopleSex and the name
        /// pickers below rely on that exclusive upper end.
        /// </summary>
        public int Random(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        /// The float form of UnityEngine.Random.Range. Unlike the integer form, both ends are
        /// inclusive, so Random(0f, 1f) can return exactly 1.
        /// </summary>
        public float Random(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        /// Draws a count uniformly from new_down through new_up inclusive for the given tribe
        /// level. The + 1 offsets the exclusive upper end of the integer Random. For example,
        /// new_down 2 and new_up 5 call Random(2, 6) and give 2, 3, 4 or 5. When new_down equals
        /// new_up, that single value is returned.
        /// </summary>
        public int RandTribeCount(int level)
        {
            // An unknown level returns 0 at once instead of letting the dictionary indexer below
            // throw KeyNotFoundException. A caller cannot tell this 0 apart from a level whose
            // range is 0 to 0.
            if (!TribeLevels.ContainsKey(level))
            {
                return 0;
            }
            var item = TribeLevels[level];
            return Random(item.new_down, item.new_up + 1);
        }

        /// <summary>
        /// Rolls an integer from 0 to 99 and returns 0 when the roll is below the row's male_rate,
        /// otherwise 1. With male_rate 60, rolls 0 to 59 give 0, so 0 comes back 60 times in 100. A
        /// male_rate of 0 always gives 1, and 100 or more always gives 0.
        /// </summary>
        public int RandPeopleSex(int type)
        {
            // The type argument is looked up against SectionAges, which InitSectionAge keys by
            // each row's id field. An unknown type returns 0, the same value as a roll under
            // male_rate.
            if (!SectionAges.ContainsKey(type))
            {
                return 0;
            }
            var item = SectionAges[type];
            if (Random(0, 100) < item.male_rate)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Picks a uniformly random entry from CityNames. Random(0, Count) never returns Count, so
        /// the index is always valid. With four names, the index is 0, 1, 2 or 3. Repeated calls
        /// can return the same name.
        /// </summary>
        public string RandCityName()
        {
            // An empty list returns string.Empty rather than indexing. That case arises before
            // Init or when the city_name asset has no rows.
            if (CityNames.Count == 0)
            {
                return string.Empty;
            }
            return CityNames[Random(0, CityNames.Count)];
        }

        /// <summary>
        /// Works the same way as RandCityName but draws from PersonNames, which InitPersonName
        /// fills from the person_name asset. It returns string.Empty when that list is empty.
        /// </summary>
        public string RandPersonName()
        {
            if (PersonNames.Count == 0)
            {
                return string.Empty;
            }
            return PersonNames[Random(0, PersonNames.Count)];
        }

        /// <summary>
        /// Returns the level whose down_limit to up_limit range contains value, with both ends
        /// inclusive, scanning in dictionary enumeration order. The first level enumerated is kept
        /// as a fallback, so a value outside every range still returns a level. Only an empty table
        /// returns null. For example, with ranges 0 to 99 and 100 to 199, 150 and 100 both return
        /// the second level, and 500 returns the first.
        /// </summary>
        public TribeLevel GetTribeLevel(int value)
        {
            TribeLevel result = null;
            foreach (var item in TribeLevels.Values)
            {
                // This is set only on the first pass. Later items replace it only when their range
                // actually matches.
                if (result == null)
                {
                    result = item;
                }
                // The break makes the earliest matching level win, so when ranges overlap the
                // enumeration order decides the result.
                if (item.up_limit >= value && item.down_limit <= value)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the same range scan as GetTribeLevel, but over TribeFortunes in file order, with
        /// down_fortune and up_fortune as inclusive bounds. The first row of the fortune asset is
        /// the fallback. For example, with rows 0 to 49 and 50 to 100, 50 returns the second row
        /// and -5 returns the first.
        /// </summary>
        public TribeFortune GetTribeFortune(int value)
        {
            TribeFortune result = null;
            foreach (var item in TribeFortunes)
            {
                // Remembering the first row here means an out-of-range fortune still returns a
                // row. Null is returned only when TribeFortunes is empty.
                if (result == null)
                {
                    result = item;
                }
                if (item.up_fortune >= value && item.down_fortune <= value)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first TribeReputes row, in file order, whose down_repute to up_repute range
        /// holds value. When none does, it falls back to the first row. For example, with rows 0 to
        /// 9 and 10 to 19, 19 returns the second row and 20 returns the first.
        /// </summary>
        public TribeRepute GetTribeRepute(int value)
        {
            TribeRepute result = null;
            foreach (var item in TribeReputes)
            {
                if (result == null)
                {
                    result = item;
                }
                if (item.up_repute >= value && item.down_repute <= value)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Scans TribeImpacts in file order for the row whose inclusive down_impact to up_impact
        /// range holds value. The first row is returned when no range matches, and null is returned
        /// only for an empty list.
        /// </summary>
        public TribeImpact GetTribeImpact(int value)
        {
            TribeImpact result = null;
            foreach (var item in TribeImpacts)
            {
                if (result == null)
                {
                    result = item;
                }
                if (item.up_impact >= value && item.down_impact <= value)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Applies the same first-match and first-row-fallback scan to TribePhysics, using
        /// down_physic and up_physic. A row order that puts a wide range first would hide narrower
        /// rows after it.
        /// </summary>
        public TribePhysic GetTribePhysic(int value)
        {
            TribePhysic result = null;
            foreach (var item in TribePhysics)
            {
                if (result == null)
                {
                    result = item;
                }
                if (item.up_physic >= value && item.down_physic <= value)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Applies the same scan to TribeWisdoms, using down_wisdom and up_wisdom. The boundaries
        /// are inclusive, so a value equal to one row's up_wisdom and the next row's down_wisdom
        /// picks the earlier row.
        /// </summary>
        public TribeWisdom GetTribeWisdom(int value)
        {
            TribeWisdom result = null;
            foreach (var item in TribeWisdoms)
            {
                if (result == null)
                {
                    result = item;
                }
                if (item.up_wisdom >= value && item.down_wisdom <= value)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Applies the same scan to TribeTrains, using down_train and up_train. Any value outside
        /// all ranges, including negatives, gets the first row from the tribe_train asset.
        /// </summary>
        public TribeTrain GetTribeTrain(int value)
        {
            TribeTrain result = null;
            foreach (var item in TribeTrains)
            {
                if (result == null)
                {
                    result = item;
                }
                if (item.up_train >= value && item.down_train <= value)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Scans SocialAttacks in file order for the row whose down_limit to up_limit range holds
        /// value. It falls back to the first row and returns null only when the list is empty.
        /// </summary>
        public SocialAttack GetSocialAttack(int value)
        {
            SocialAttack result = null;
            foreach (var item in SocialAttacks)
            {
                if (result == null)
                {
                    result = item;
                }
                if (item.up_limit >= value && item.down_limit <= value)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Matches a row only when value is within down_limit to up_limit and physic is within
        /// down_physic to up_physic, with all four bounds inclusive. If no row satisfies both, the
        /// first row is returned. For example, row A covers 0 to 50 and physic 0 to 10, and row B
        /// covers 0 to 50 and physic 11 to 20. Then (30, 15) returns B, and (30, 25) returns A as
        /// the fallback.
        /// </summary>
        public SectionFood GetSectionFood(float value, int physic)
        {
            SectionFood result = null;
            foreach (var item in SectionFoods)
            {
                if (result == null)
                {
                    result = item;
                }
                // Both ranges must hold at once. A row whose value range fits but whose physic
                // range does not is skipped, and the scan continues.
                if (item.up_limit >= value && item.down_limit <= value && item.up_physic >= physic && item.down_physic <= physic)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the same two-range rule as GetSectionFood, with wisdom in place of physic, over
        /// SectionQuizs in file order. The first row is the fallback and null is returned only for
        /// an empty list. For example, (0.4, 3) picks the first row whose limit range holds 0.4 and
        /// whose wisdom range holds 3.
        /// </summary>
        public SectionQuiz GetSectionQuiz(float value, int wisdom)
        {
            SectionQuiz result = null;
            foreach (var item in SectionQuizs)
            {
                if (result == null)
                {
                    result = item;
                }
                if (item.up_limit >= value && item.down_limit <= value && item.up_wisdom >= wisdom && item.down_wisdom <= wisdom)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first FightTypes entry, in dictionary enumeration order, whose down_ratio to
        /// up_ratio range holds value, with both ends inclusive. Unlike the tribe lookups there is
        /// no fallback, so a value outside every range returns null. For example, a type covering
        /// 0.5 to 1.0 matches both 0.75 and exactly 1.0.
        /// </summary>
        public FightType GetFightType(float value)
        {
            foreach (var item in FightTypes.Values)
            {
                if (item.down_ratio <= value && item.up_ratio >= value)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Scans DeathAgines in file order and returns the first row whose down_medical to
        /// up_medical range holds value, with both ends inclusive. There is no fallback, so an
        /// unmatched value or an empty list returns null, and callers must check for it.
        /// </summary>
        public DeathAgine GetDeathAgine(int value)
        {
            foreach (var item in DeathAgines)
            {
                if (item.down_medical <= value && item.up_medical >= value)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 初始化出生村庄
        /// </summary>
        void InitBornPlot()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/born_plot");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            // This pattern is shared by every loader below. Resources.Load returns null when there
            // is no TextAsset at the path, and reading text from it then throws. If the decoded
            // root is not an ArrayList, the as cast gives null and this foreach throws. Each
            // element is cast to Hashtable, so a row that is not a JSON object throws
            // InvalidCastException.
            foreach (Hashtable row in rootArray)
            {
                // Only the content column is kept. Rows are appended in file order and duplicates
                // are kept. A row without content makes the Hashtable indexer return null, and
                // ToString then throws.
                BornPlots.Add(row["content"].ToString());
            }
        }

        /// <summary>
        /// 初始化出生物品
        /// </summary>
        void InitBornItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/born_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                BornItem item = new BornItem(row);
                // The row is keyed by its id, so a later row with the same id replaces the earlier
                // one without any error.
                BornItems[item.id] = item;
            }
        }

        /// <summary>
        /// 初始化出生悬念
        /// </summary>
        void InitBornDesc()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/born_desc");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                BornDesc item = new BornDesc(row);
                // In this grouping pattern, the list for a level is created the first time that
                // level appears, and each row is then appended to it. Every group is therefore
                // non-empty and in file order. Levels with no rows have no key at all.
                if (!BornDescs.ContainsKey(item.level))
                {
                    BornDescs[item.level] = new List<BornDesc>();
                }
                BornDescs[item.level].Add(item);
            }
        }

        /// <summary>
        /// 初始化出生随机
        /// </summary>
        void InitBornRand()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/born_rand");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                BornRand item = new BornRand(row);
                // Several rows may share an id here; unlike BornItems, they are grouped instead of
                // replaced.
                if (!BornRands.ContainsKey(item.id))
                {
                    BornRands[item.id] = new List<BornRand>();
                }
                BornRands[item.id].Add(item);
            }
        }

        /// <summary>
        /// 初始化弹出通知
        /// </summary>
        void InitPopupInfo()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/popup_info");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                PopupInfo item = new PopupInfo(row);
                // Popup rows are keyed by their string key. A repeated key keeps only the last
                // row.
                PopupInfos[item.key] = item;
            }
        }

        /// <summary>
        /// 初始化全局通知
        /// </summary>
        void InitGlobalInfo()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/global_info");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                // The value is parsed from its string form with int.Parse. "25" parses, but "2.5"
                // or a blank value throws FormatException, and that stops Init at this table.
                GlobalInfos[row["key"].ToString()] = int.Parse(row["value"].ToString());
            }
        }

        /// <summary>
        /// 初始化显示通知
        /// </summary>
        void InitShowInfo()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/show_info");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                // Both columns are kept as raw strings and nothing is parsed. A repeated key keeps
                // only the last value.
                ShowInfos[row["key"].ToString()] = row["value"].ToString();
            }
        }

        /// <summary>
        /// 初始化显示年月
        /// </summary>
        void InitShowDate()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/show_date");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                // The num column is parsed as an integer key, so the same FormatException rule as
                // GlobalInfos applies. The value column stays a string.
                ShowDates[int.Parse(row["num"].ToString())] = row["value"].ToString();
            }
        }

        /// <summary>
        /// 初始化显示年记录
        /// </summary>
        void InitShowYear()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/show_year");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                // Keyed by the parsed year column. A repeated year keeps the last row's text.
                ShowYears[int.Parse(row["year"].ToString())] = row["value"].ToString();
            }
        }

        /// <summary>
        /// 初始化触发固定
        /// </summary>
        void InitTriggerFixed()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/trigger_fixed");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                TriggerFixed item = new TriggerFixed(row);
                // Plain list with no key. Every row is kept in file order, including exact
                // duplicates.
                TriggerFixeds.Add(item);
            }
        }

        /// <summary>
        /// 初始化触发随机1
        /// </summary>
        void InitTriggerRand1()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/trigger_rand1");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                TriggerRand1 item = new TriggerRand1(row);
                // Same plain-list storage as TriggerFixeds. The row constructor reads its own
                // columns from the Hashtable.
                TriggerRand1s.Add(item);
            }
        }

        /// <summary>
        /// 初始化触发随机2
        /// </summary>
        void InitTriggerRand2()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/trigger_rand2");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                TriggerRand2 item = new TriggerRand2(row);
                // Same plain-list storage. The file order becomes list order.
                TriggerRand2s.Add(item);
            }
        }

        /// <summary>
        /// 初始化部落姓名
        /// </summary>
        void InitTribeName()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/tribe_name");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                // Only the name column is kept, so the list can contain repeated names if the
                // asset has them.
                TribeNames.Add(row["name"].ToString());
            }
        }

        /// <summary>
        /// 初始化部落属性
        /// </summary>
        void InitTribeItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/tribe_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                TribeItem item = new TribeItem(row);
                // Keyed by each row's name string rather than a number. Two rows with the same
                // name collapse into the later one.
                TribeItems[item.name] = item;
            }
        }

        /// <summary>
        /// 初始化部落等级
        /// </summary>
        void InitTribeLevel()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/tribe_level");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                TribeLevel item = new TribeLevel(row);
                // Keyed by level. GetTribeLevel scans these values and RandTribeCount indexes by
                // level, so a repeated level leaves only the last row's ranges.
                TribeLevels[item.level] = item;
            }
        }

        /// <summary>
        /// 初始化部落财富
        /// </summary>
        void InitTribeFortune()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/tribe_fortune");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                TribeFortune item = new TribeFortune(row);
                // The order of rows in tribe_fortune matters. GetTribeFortune returns the first
                // matching row in this order and uses the very first row as its fallback.
                TribeFortunes.Add(item);
            }
        }

        /// <summary>
        /// 初始化部落声望
        /// </summary>
        void InitTribeRepute()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/tribe_repute");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                TribeRepute item = new TribeRepute(row);
                // The file order decides GetTribeRepute's result when ranges overlap, and it also
                // decides which row is the fallback.
                TribeReputes.Add(item);
            }
        }

        /// <summary>
        /// 初始化部落力量
        /// </summary>
        void InitTribeImpact()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/tribe_impact");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                TribeImpact item = new TribeImpact(row);
                // The list order is the scan order for GetTribeImpact, and the first row doubles
                // as its out-of-range answer.
                TribeImpacts.Add(item);
            }
        }

        /// <summary>
        /// 初始化部落体力
        /// </summary>
        void InitTribePhysic()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/tribe_physic");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                TribePhysic item = new TribePhysic(row);
                // The list order is the scan order for GetTribePhysic, which also falls back to
                // the first row.
                TribePhysics.Add(item);
            }
        }

        /// <summary>
        /// 初始化部落智慧
        /// </summary>
        void InitTribeWisdom()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/tribe_wisdom");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                TribeWisdom item = new TribeWisdom(row);
                // The list order is the scan order for GetTribeWisdom, with the first row as the
                // fallback.
                TribeWisdoms.Add(item);
            }
        }

        /// <summary>
        /// 初始化部落训练
        /// </summary>
        void InitTribeTrain()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/tribe_train");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                TribeTrain item = new TribeTrain(row);
                // The list order is the scan order for GetTribeTrain, with the first row as the
                // fallback.
                TribeTrains.Add(item);
            }
        }

        /// <summary>
        /// 初始化人物姓名
        /// </summary>
        void InitFigureName()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/figure_name");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                // Figure names are appended in file order and duplicates are kept.
                FigureNames.Add(row["name"].ToString());
            }
        }

        /// <summary>
        /// 初始化人物属性
        /// </summary>
        void InitFigureItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/figure_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                FigureItem item = new FigureItem(row);
                // Keyed by id, so a later row with the same id wins.
                FigureItems[item.id] = item;
            }
        }

        /// <summary>
        /// 初始化人物类型
        /// </summary>
        void InitFigureType()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/figure_type");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                FigureType item = new FigureType(row);
                // Keyed by the row's type field, so a later row with the same type wins.
                FigureTypes[item.type] = item;
            }
        }

        /// <summary>
        /// 初始化部落人口
        /// </summary>
        void InitSectionAge()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/section_age");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                SectionAge item = new SectionAge(row);
                // Keyed by id. RandPeopleSex passes its type argument as this key and reads
                // male_rate from the row.
                SectionAges[item.id] = item;
            }
        }

        /// <summary>
        /// 初始化人物饥饿
        /// </summary>
        void InitSectionFood()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/section_food");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                SectionFood item = new SectionFood(row);
                // The file order matters. GetSectionFood takes the first row whose two ranges both
                // hold, and otherwise the first row of the file.
                SectionFoods.Add(item);
            }
        }

        /// <summary>
        /// 初始化人物智慧
        /// </summary>
        void InitSectionQuiz()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/section_quiz");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                SectionQuiz item = new SectionQuiz(row);
                // The file order matters here too. GetSectionQuiz scans in this order and falls
                // back to the first row.
                SectionQuizs.Add(item);
            }
        }

        /// <summary>
        /// 初始化耕种属性
        /// </summary>
        void InitFieldItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/field_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                FieldItem item = new FieldItem(row);
                // Keyed by id. A repeated id keeps the later row.
                FieldItems[item.id] = item;
            }
        }

        /// <summary>
        /// 初始化耕种科技
        /// </summary>
        void InitFieldTech()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/field_tech");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                FieldTech item = new FieldTech(row);
                // Each row is written twice: by id into FieldTech1s, and appended to its field
                // group in FieldTech2s. Both writes use the same object.
                FieldTech1s[item.id] = item;
                if (!FieldTech2s.ContainsKey(item.field))
                {
                    FieldTech2s[item.field] = new List<FieldTech>();
                }
                FieldTech2s[item.field].Add(item);
            }
        }

        /// <summary>
        /// 初始化物品属性
        /// </summary>
        void InitGoodsItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/goods_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                GoodsItem item = new GoodsItem(row);
                // Keyed by id for direct lookup. The same object is then grouped by type just
                // below.
                GoodsItem1s[item.id] = item;
                if (!GoodsItem2s.ContainsKey(item.type))
                {
                    GoodsItem2s[item.type] = new List<GoodsItem>();
                }
                GoodsItem2s[item.type].Add(item);
            }
        }

        /// <summary>
        /// 初始化社交属性
        /// </summary>
        void InitSocialItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/social_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                SocialItem item = new SocialItem(row);
                // Keyed by the row's string key. A repeated key keeps the later row.
                SocialItems[item.key] = item;
            }
        }

        /// <summary>
        /// 初始化社交计算
        /// </summary>
        void InitSocialCalc()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/social_calc");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                SocialCalc item = new SocialCalc(row);
                // Rows are grouped by id, so several calc rows can belong to one id. They keep
                // file order within the group.
                if (!SocialCalcs.ContainsKey(item.id))
                {
                    SocialCalcs[item.id] = new List<SocialCalc>();
                }
                SocialCalcs[item.id].Add(item);
            }
        }

        /// <summary>
        /// 初始化社交帮助
        /// </summary>
        void InitSocialHelp()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/social_help");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                SocialHelp item = new SocialHelp(row);
                // Help rows are grouped by id in file order, and the list for an id is created the
                // first time it appears.
                if (!SocialHelps.ContainsKey(item.id))
                {
                    SocialHelps[item.id] = new List<SocialHelp>();
                }
                SocialHelps[item.id].Add(item);
            }
        }

        /// <summary>
        /// 初始化社交返回
        /// </summary>
        void InitSocialBack()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/social_back");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                SocialBack item = new SocialBack(row);
                // Two-level grouping by key and then handle. Each inner dictionary is created on
                // the key's first row, and each list on the first row for that pair. For example,
                // rows (k, 1), (k, 1) and (k, 2) give a list of two under [k][1] and a list of one
                // under [k][2].
                if (!SocialBacks.ContainsKey(item.key))
                {
                    SocialBacks[item.key] = new Dictionary<int, List<SocialBack>>();
                }
                if (!SocialBacks[item.key].ContainsKey(item.handle))
                {
                    SocialBacks[item.key][item.handle] = new List<SocialBack>();
                }
                SocialBacks[item.key][item.handle].Add(item);
            }
        }

        /// <summary>
        /// 初始化社交听闻
        /// </summary>
        void InitSocialAsset()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/social_asset");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                SocialAsset item = new SocialAsset(row);
                // Keyed by type, so a later row with the same type replaces the earlier one.
                SocialAssets[item.type] = item;
            }
        }

        /// <summary>
        /// 初始化社交功能
        /// </summary>
        void InitSocialHandle()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/social_handle");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                SocialHandle item = new SocialHandle(row);
                // Keyed by the row's string key.
                SocialHandles[item.key] = item;
            }
        }

        /// <summary>
        /// 初始化社交进攻
        /// </summary>
        void InitSocialAttack()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/social_attack");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                SocialAttack item = new SocialAttack(row);
                // Plain list in file order. GetSocialAttack scans it and takes the first row as
                // its fallback.
                SocialAttacks.Add(item);
            }
        }

        /// <summary>
        /// 初始化灾异属性
        /// </summary>
        void InitOddityItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/oddity_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                OddityItem item = new OddityItem(row);
                // Keyed by id, so a later row with the same id wins.
                OddityItems[item.id] = item;
            }
        }

        /// <summary>
        /// 初始化家畜属性
        /// </summary>
        void InitAnimalItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/animal_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                AnimalItem item = new AnimalItem(row);
                // Keyed by id, so a later row with the same id wins.
                AnimalItems[item.id] = item;
            }
        }

        /// <summary>
        /// 初始化植物属性
        /// </summary>
        void InitVgtableItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/vgtable_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                VgtableItem item = new VgtableItem(row);
                // Keyed by id, so a later row with the same id wins.
                VgtableItems[item.id] = item;
            }
        }

        /// <summary>
        /// 初始化战斗属性
        /// </summary>
        void InitBehitItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/behit_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                BehitItem item = new BehitItem(row);
                // Keyed by id, so a later row with the same id wins.
                BehitItems[item.id] = item;
            }
        }

        /// <summary>
        /// 初始化战胜损失
        /// </summary>
        void InitBehitLoss()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/behit_loss");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                BehitLoss item = new BehitLoss(row);
                // Rows are grouped by level in file order, and a level's list is created on its
                // first row.
                if (!BehitLosss.ContainsKey(item.level))
                {
                    BehitLosss[item.level] = new List<BehitLoss>();
                }
                BehitLosss[item.level].Add(item);
            }
        }

        /// <summary>
        /// 初始化狩猎落地
        /// </summary>
        void InitBeastItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/beast_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                BeastItem item = new BeastItem(row);
                // Each row is stored by id and also appended to its kind group below. The two
                // tables share the same objects.
                BeastItem1s[item.id] = item;
                if (!BeastItem2s.ContainsKey(item.kind))
                {
                    BeastItem2s[item.kind] = new List<BeastItem>();
                }
                BeastItem2s[item.kind].Add(item);
            }
        }

        /// <summary>
        /// 初始化狩猎种类
        /// </summary>
        void InitBeastKind()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/beast_kind");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                BeastKind item = new BeastKind(row);
                // Keyed by kind. One row is kept per kind, and the last one wins.
                BeastKinds[item.kind] = item;
            }
        }

        /// <summary>
        /// 初始化狩猎战斗
        /// </summary>
        void InitBeastFight()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/beast_fight");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                BeastFight item = new BeastFight(row);
                // Two-level grouping by handle and then section. It follows the same
                // create-on-first-row steps as SocialBacks, so every list that exists holds at
                // least one row.
                if (!BeastFights.ContainsKey(item.handle))
                {
                    BeastFights[item.handle] = new Dictionary<int, List<BeastFight>>();
                }
                if (!BeastFights[item.handle].ContainsKey(item.section))
                {
                    BeastFights[item.handle][item.section] = new List<BeastFight>();
                }
                BeastFights[item.handle][item.section].Add(item);
            }
        }

        /// <summary>
        /// 初始化战斗描述
        /// </summary>
        void InitFightDesc()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/fight_desc");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                // The text comes from the desc column, not value, unlike ShowInfos. It is keyed by
                // the key column.
                FightDescs[row["key"].ToString()] = row["desc"].ToString();
            }
        }

        /// <summary>
        /// 初始化战斗类型
        /// </summary>
        void InitFightType()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/fight_type");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                FightType item = new FightType(row);
                // Keyed by type. GetFightType ignores the key and scans only the values.
                FightTypes[item.type] = item;
            }
        }

        /// <summary>
        /// 初始化战斗计算
        /// </summary>
        void InitFightCalc()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/fight_calc");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                FightCalc item = new FightCalc(row);
                // Rows are grouped by section in file order.
                if (!FightCalcs.ContainsKey(item.section))
                {
                    FightCalcs[item.section] = new List<FightCalc>();
                }
                FightCalcs[item.section].Add(item);
            }
        }

        /// <summary>
        /// 初始化战斗增减
        /// </summary>
        void InitFightGain()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/fight_gain");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                FightGain item = new FightGain(row);
                // Rows are grouped by fortune in file order.
                if (!FightGains.ContainsKey(item.fortune))
                {
                    FightGains[item.fortune] = new List<FightGain>();
                }
                FightGains[item.fortune].Add(item);
            }
        }

        /// <summary>
        /// 初始化献礼属性
        /// </summary>
        void InitOfferItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/offer_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                OfferItem item = new OfferItem(row);
                // Each row is stored by id and also added to the sorted list, and both tables
                // share the same object.
                OfferItem1s[item.id] = item;
                OfferItem2s.Add(item);
                // The whole list is re-sorted after every append, so it is in ascending grade
                // order when the loop ends. The comparer returns -1 when x.grade is lower and 1
                // otherwise, never 0. The relative order of rows with equal grade is therefore not
                // taken from the file.
                OfferItem2s.Sort((OfferItem x, OfferItem y) =>
                {
                    if (x.grade < y.grade)
                    {
                        return -1;
                    }
                    return 1;
                });
            }
        }

        /// <summary>
        /// 初始化功能计算
        /// </summary>
        void InitEventCalc()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/event_calc");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                EventCalc item = new EventCalc(row);
                // Rows are grouped by their string key in file order.
                if (!EventCalcs.ContainsKey(item.key))
                {
                    EventCalcs[item.key] = new List<EventCalc>();
                }
                EventCalcs[item.key].Add(item);
            }
        }

        /// <summary>
        /// 初始化功能返回
        /// </summary>
        void InitEventBack()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/event_back");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                EventBack item = new EventBack(row);
                // Two-level grouping by key and then handle, in the same shape as SocialBacks. The
                // inner levels are created on the first matching row.
                if (!EventBacks.ContainsKey(item.key))
                {
                    EventBacks[item.key] = new Dictionary<int, List<EventBack>>();
                }
                if (!EventBacks[item.key].ContainsKey(item.handle))
                {
                    EventBacks[item.key][item.handle] = new List<EventBack>();
                }
                EventBacks[item.key][item.handle].Add(item);
            }
        }

        /// <summary>
        /// 初始化政令属性
        /// </summary>
        void InitPolicyItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/policy_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                PolicyItem item = new PolicyItem(row);
                // Each row is stored by id and also added to the sorted list that follows.
                PolicyItem1s[item.id] = item;
                PolicyItem2s.Add(item);
                // The list is re-sorted by grade after each append, using the same never-zero
                // comparer as the offer list. Order among equal grades is not fixed.
                PolicyItem2s.Sort((PolicyItem x, PolicyItem y) =>
                {
                    if (x.grade < y.grade)
                    {
                        return -1;
                    }
                    return 1;
                });
            }
        }

        /// <summary>
        /// 初始化政令选项
        /// </summary>
        void InitPolicyOpt()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/policy_opt");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                PolicyOpt item = new PolicyOpt(row);
                // Options are stored per item id and then per opt number. A repeated pair of id
                // and opt keeps only the later row.
                if (!PolicyOpts.ContainsKey(item.id))
                {
                    PolicyOpts[item.id] = new Dictionary<int, PolicyOpt>();
                }
                PolicyOpts[item.id][item.opt] = item;
            }
        }

        /// <summary>
        /// 初始化物资来源
        /// </summary>
        void InitSourceItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/source_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                SourceItem item = new SourceItem(row);
                // Keyed by id. A repeated id keeps the later row.
                SourceItems[item.id] = item;
            }
        }

        /// <summary>
        /// 初始化功能属性
        /// </summary>
        void InitActiveItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/active_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                ActiveItem item = new ActiveItem(row);
                // Keyed by id. A repeated id keeps the later row.
                ActiveItems[item.id] = item;
            }
        }

        /// <summary>
        /// 初始化功能实现
        /// </summary>
        void InitActiveFunc()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/active_func");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                ActiveFunc item = new ActiveFunc(row);
                // Keyed by the row's func string, so two rows naming the same func collapse into
                // the later one.
                ActiveFuncs[item.func] = item;
            }
        }

        /// <summary>
        /// 初始化广告类型
        /// </summary>
        void InitAdvertKind()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/advert_kind");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                AdvertKind item = new AdvertKind(row);
                // Keyed by kind. A repeated kind keeps the later row.
                AdvertKinds[item.kind] = item;
            }
        }

        /// <summary>
        /// 初始化生育计算
        /// </summary>
        void InitChildCalc()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/child_calc");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                ChildCalc item = new ChildCalc(row);
                // Three levels of grouping: father, then mother, then field. The two outer
                // dictionaries are created on demand.
                if (!ChildCalcs.ContainsKey(item.father))
                {
                    ChildCalcs[item.father] = new Dictionary<int, Dictionary<int, ChildCalc>>();
                }
                if (!ChildCalcs[item.father].ContainsKey(item.mother))
                {
                    ChildCalcs[item.father][item.mother] = new Dictionary<int, ChildCalc>();
                }
                // The innermost level holds a single row, not a list. For example, two rows with
                // father 1, mother 2 and field 3 leave only the second one at [1][2][3].
                ChildCalcs[item.father][item.mother][item.field] = item;
            }
        }

        /// <summary>
        /// 初始化生育字段
        /// </summary>
        void InitChildField()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/child_field");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                ChildField item = new ChildField(row);
                // Rows are grouped by parent in file order.
                if (!ChildFields.ContainsKey(item.parent))
                {
                    ChildFields[item.parent] = new List<ChildField>();
                }
                ChildFields[item.parent].Add(item);
            }
        }

        /// <summary>
        /// 初始化死亡年龄
        /// </summary>
        void InitDeathAgine()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/death_agine");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                DeathAgine item = new DeathAgine(row);
                // The list order is the scan order for GetDeathAgine, and the first matching range
                // wins.
                DeathAgines.Add(item);
            }
        }

        /// <summary>
        /// 初始化随机物品
        /// </summary>
        void InitRandomGoods()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/random_goods");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                RandomGoods item = new RandomGoods(row);
                // Rows are grouped by fortune in file order. A fortune value with no rows has no
                // key.
                if (!RandomGoodss.ContainsKey(item.fortune))
                {
                    RandomGoodss[item.fortune] = new List<RandomGoods>();
                }
                RandomGoodss[item.fortune].Add(item);
            }
        }

        /// <summary>
        /// 初始化随机部落
        /// </summary>
        void InitRandomTribe1()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/random_tribe1");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                RandomTribe1 item = new RandomTribe1(row);
                // Rows are grouped by fortune and appended in file order.
                if (!RandomTribe1s.ContainsKey(item.fortune))
                {
                    RandomTribe1s[item.fortune] = new List<RandomTribe1>();
                }
                RandomTribe1s[item.fortune].Add(item);
            }
        }

        /// <summary>
        /// 初始化随机人物1
        /// </summary>
        void InitRandomFigure1()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/random_figure1");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                RandomFigure1 item = new RandomFigure1(row);
                // Plain list. This is the only random table here that is not grouped by fortune.
                RandomFigure1s.Add(item);
            }
        }

        /// <summary>
        /// 初始化随机人物2
        /// </summary>
        void InitRandomFigure2()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/random_figure2");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                RandomFigure2 item = new RandomFigure2(row);
                // Rows are grouped by fortune in file order.
                if (!RandomFigure2s.ContainsKey(item.fortune))
                {
                    RandomFigure2s[item.fortune] = new List<RandomFigure2>();
                }
                RandomFigure2s[item.fortune].Add(item);
            }
        }

        /// <summary>
        /// 初始化随机人物3
        /// </summary>
        void InitRandomFigure3()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/random_figure3");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                RandomFigure3 item = new RandomFigure3(row);
                // Rows are grouped by fortune in file order.
                if (!RandomFigure3s.ContainsKey(item.fortune))
                {
                    RandomFigure3s[item.fortune] = new List<RandomFigure3>();
                }
                RandomFigure3s[item.fortune].Add(item);
            }
        }

        /// <summary>
        /// 初始化随机人群1
        /// </summary>
        void InitRandomPeople1()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/random_people1");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                RandomPeople1 item = new RandomPeople1(row);
                // Rows are grouped by fortune in file order.
                if (!RandomPeople1s.ContainsKey(item.fortune))
                {
                    RandomPeople1s[item.fortune] = new List<RandomPeople1>();
                }
                RandomPeople1s[item.fortune].Add(item);
            }
        }

        /// <summary>
        /// 初始化随机人群2
        /// </summary>
        void InitRandomPeople2()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/random_people2");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                RandomPeople2 item = new RandomPeople2(row);
                // Rows are grouped by fortune in file order.
                if (!RandomPeople2s.ContainsKey(item.fortune))
                {
                    RandomPeople2s[item.fortune] = new List<RandomPeople2>();
                }
                RandomPeople2s[item.fortune].Add(item);
            }
        }

        /// <summary>
        /// 初始化随机猎物
        /// </summary>
        void InitRandomBeast()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/random_beast");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                RandomBeast item = new RandomBeast(row);
                // Rows are grouped by fortune in file order. Init runs this loader among the
                // hunting tables.
                if (!RandomBeasts.ContainsKey(item.fortune))
                {
                    RandomBeasts[item.fortune] = new List<RandomBeast>();
                }
                RandomBeasts[item.fortune].Add(item);
            }
        }

        /// <summary>
        /// 初始化随机割地
        /// </summary>
        void InitRandomBreak()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/random_break");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                RandomBreak item = new RandomBreak(row);
                // The table is nested by fortune and then field. The inner dictionary is created
                // on a fortune's first row.
                if (!RandomBreaks.ContainsKey(item.fortune))
                {
                    RandomBreaks[item.fortune] = new Dictionary<int, RandomBreak>();
                }
                // There is one row per pair of fortune and field, so a repeated pair keeps the
                // later row.
                RandomBreaks[item.fortune][item.field] = item;
            }
        }

        /// <summary>
        /// 初始化随机怀孕
        /// </summary>
        void InitRandomChild()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/random_child");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                RandomChild item = new RandomChild(row);
                // The table is nested by fortune and then age.
                if (!RandomChilds.ContainsKey(item.fortune))
                {
                    RandomChilds[item.fortune] = new Dictionary<int, RandomChild>();
                }
                // There is one row per pair of fortune and age, and the last row wins.
                RandomChilds[item.fortune][item.age] = item;
            }
        }

        /// <summary>
        /// 初始化家畜转换
        /// </summary>
        void InitAnimalMove()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/animal_move");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                AnimalMove item = new AnimalMove(row);
                // Rows are grouped by section in file order.
                if (!AnimalMoves.ContainsKey(item.section))
                {
                    AnimalMoves[item.section] = new List<AnimalMove>();
                }
                AnimalMoves[item.section].Add(item);
            }
        }

        /// <summary>
        /// 初始化成就种类
        /// </summary>
        void InitAchievKind()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/achiev_kind");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                AchievKind item = new AchievKind(row);
                // Each row is keyed by kind and grouped by stat, and it is also added to the
                // grade-sorted list. All three tables hold the same object.
                AchievKind1s[item.kind] = item;
                if (!AchievKind2s.ContainsKey(item.stat))
                {
                    AchievKind2s[item.stat] = new List<AchievKind>();
                }
                AchievKind2s[item.stat].Add(item);
                AchievKind3s.Add(item);
                // The list is re-sorted after every append with the same never-zero grade
                // comparer. It ends in ascending grade order, and the order among equal grades is
                // not fixed.
                AchievKind3s.Sort((AchievKind x, AchievKind y) =>
                {
                    if (x.grade < y.grade)
                    {
                        return -1;
                    }
                    return 1;
                });
            }
        }

        /// <summary>
        /// 初始化成就条件
        /// </summary>
        void InitAchievItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/achiev_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                AchievItem item = new AchievItem(row);
                // Each row is keyed by id and also grouped by kind. A repeated id replaces the
                // keyed entry, but the row stays in its group.
                AchievItem1s[item.id] = item;
                if (!AchievItem2s.ContainsKey(item.kind))
                {
                    AchievItem2s[item.kind] = new List<AchievItem>();
                }
                AchievItem2s[item.kind].Add(item);
            }
        }

        /// <summary>
        /// 初始化城市姓名
        /// </summary>
        void InitCityName()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/city_name");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                // City names for RandCityName. An asset with no rows leaves the list empty, and
                // RandCityName then returns an empty string.
                CityNames.Add(row["name"].ToString());
            }
        }

        /// <summary>
        /// 初始化联盟姓名
        /// </summary>
        void InitPersonName()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/person_name");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                // Names for RandPersonName, taken from the name column in file order.
                PersonNames.Add(row["name"].ToString());
            }
        }

        /// <summary>
        /// 初始化首领等级
        /// </summary>
        void InitLegendItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/legend_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                LegendItem item = new LegendItem(row);
                // Each row is keyed by id and also added to the sorted list.
                LegendItem2s[item.id] = item;
                LegendItem1s.Add(item);
                // The list is re-sorted by grade after each append, so LegendItem1s is in
                // ascending grade order once loading ends. Order among equal grades is not fixed.
                LegendItem1s.Sort((LegendItem x, LegendItem y) =>
                {
                    if (x.grade < y.grade)
                    {
                        return -1;
                    }
                    return 1;
                });
            }
        }

        /// <summary>
        /// 初始化辅助属性
        /// </summary>
        void InitAssistItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/assist_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                AssistItem item = new AssistItem(row);
                // Keyed by the row's string key.
                AssistItems[item.key] = item;
            }
        }

        /// <summary>
        /// 初始化结局种类
        /// </summary>
        void InitEndingItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/ending_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                EndingItem item = new EndingItem(row);
                // Keyed by type. A repeated type keeps the later row.
                EndingItems[item.type] = item;
            }
        }

        /// <summary>
        /// 初始化结局洪水
        /// </summary>
        void InitEndingFlood()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/ending_flood");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                EndingFlood item = new EndingFlood(row);
                // Rows are grouped by step in file order.
                if (!EndingFloods.ContainsKey(item.step))
                {
                    EndingFloods[item.step] = new List<EndingFlood>();
                }
                EndingFloods[item.step].Add(item);
            }
        }

        /// <summary>
        /// 初始化结局预警
        /// </summary>
        void InitEndingWarn()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/ending_warn");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                EndingWarn item = new EndingWarn(row);
                // Keyed by year, with one warning row per year.
                EndingWarns[item.year] = item;
            }
        }

        /// <summary>
        /// 初始化磨难时间
        /// </summary>
        void InitOrdealTime()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/ordeal_time");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                OrdealTime item = new OrdealTime(row);
                // Keyed by index, so a repeated index keeps the later row.
                OrdealTimes[item.index] = item;
            }
        }

        /// <summary>
        /// 初始化磨难种类
        /// </summary>
        void InitOrdealItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/ordeal_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                OrdealItem item = new OrdealItem(row);
                // Each row is keyed by id and also grouped by index. The grouped list keeps both
                // rows of a repeated id.
                OrdealItem2s[item.id] = item;
                if (!OrdealItem1s.ContainsKey(item.index))
                {
                    OrdealItem1s[item.index] = new List<OrdealItem>();
                }
                OrdealItem1s[item.index].Add(item);
            }
        }

        /// <summary>
        /// 初始化磨难资源
        /// </summary>
        void InitOrdealEffect()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/ordeal_effect");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                OrdealEffect item = new OrdealEffect(row);
                // Rows are grouped by ordeal_id in file order.
                if (!OrdealEffects.ContainsKey(item.ordeal_id))
                {
                    OrdealEffects[item.ordeal_id] = new List<OrdealEffect>();
                }
                OrdealEffects[item.ordeal_id].Add(item);
            }
        }

        /// <summary>
        /// 初始化磨难交往
        /// </summary>
        void InitOrdealSocial()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/ordeal_social");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                OrdealSocial item = new OrdealSocial(row);
                // The table is nested by ordeal_id and then level, and each list is created on its
                // first row.
                if (!OrdealSocials.ContainsKey(item.ordeal_id))
                {
                    OrdealSocials[item.ordeal_id] = new Dictionary<int, List<OrdealSocial>>();
                }
                if (!OrdealSocials[item.ordeal_id].ContainsKey(item.level))
                {
                    OrdealSocials[item.ordeal_id][item.level] = new List<OrdealSocial>();
                }
                OrdealSocials[item.ordeal_id][item.level].Add(item);
            }
        }

        /// <summary>
        /// 初始化磨难战斗
        /// </summary>
        void InitOrdealFight()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/ordeal_fight");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                OrdealFight item = new OrdealFight(row);
                // Rows are grouped by ordeal_id in file order.
                if (!OrdealFights.ContainsKey(item.ordeal_id))
                {
                    OrdealFights[item.ordeal_id] = new List<OrdealFight>();
                }
                OrdealFights[item.ordeal_id].Add(item);
            }
        }

        /// <summary>
        /// 初始化磨难死亡
        /// </summary>
        void InitOrdealDeath()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/ordeal_death");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                OrdealDeath item = new OrdealDeath(row);
                // Rows are grouped by ordeal_id in file order.
                if (!OrdealDeaths.ContainsKey(item.ordeal_id))
                {
                    OrdealDeaths[item.ordeal_id] = new List<OrdealDeath>();
                }
                OrdealDeaths[item.ordeal_id].Add(item);
            }
        }

        /// <summary>
        /// 初始化磨难饥饿
        /// </summary>
        void InitOrdealFood()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/ordeal_food");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                OrdealFood item = new OrdealFood(row);
                // Rows are grouped by ordeal_id in file order.
                if (!OrdealFoods.ContainsKey(item.ordeal_id))
                {
                    OrdealFoods[item.ordeal_id] = new List<OrdealFood>();
                }
                OrdealFoods[item.ordeal_id].Add(item);
            }
        }

        /// <summary>
        /// 初始化新手功能
        /// </summary>
        void InitGuideFunc()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/guide_func");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                GuideFunc item = new GuideFunc(row);
                // Keyed by the row's name string.
                GuideFuncs[item.name] = item;
            }
        }

        /// <summary>
        /// 初始化新手模式
        /// </summary>
        void InitGuideMode()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/guide_mode");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                GuideMode item = new GuideMode(row);
                // Keyed by the row's name string. A repeated name keeps the later row.
                GuideModes[item.name] = item;
            }
        }

        /// <summary>
        /// 初始化游戏模式
        /// </summary>
        void InitModeItem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/mode_item");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                ModeItem item = new ModeItem(row);
                // Keyed by id. A repeated id keeps the later row.
                ModeItems[item.id] = item;
            }
        }

        /// <summary>
        /// 初始化兑换码
        /// </summary>
        void InitHykbRedeem()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/hykb_redeem");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                HykbRedeem item = new HykbRedeem(row);
                // Keyed by kind. A repeated kind keeps the later row.
                HykbRedeems[item.kind] = item;
            }
        }

        /// <summary>
        /// Loads the hykb_recode asset into HykbRecodes, grouping rows first by their key string
        /// and then by their integer code. It follows the same load, decode and cast steps as every
        /// other loader, so a missing asset or a non-object row throws in the same way.
        /// </summary>
        void InitHykbRecode()
        {
            // 获取数据
            TextAsset textAsset = Resources.Load<TextAsset>("Config/hykb_recode");
            // 解析数据
            ArrayList rootArray = MiniJson.jsonDecode(textAsset.text) as ArrayList;
            foreach (Hashtable row in rootArray)
            {
                HykbRecode item = new HykbRecode(row);
                // The inner dictionary for a key is created the first time that key appears.
                if (!HykbRecodes.ContainsKey(item.key))
                {
                    HykbRecodes[item.key] = new Dictionary<int, HykbRecode>();
                }
                // There is one row per pair of key and code. A repeated pair keeps only the later
                // row.
                HykbRecodes[item.key][item.code] = item;
            }
        }
    }
}
