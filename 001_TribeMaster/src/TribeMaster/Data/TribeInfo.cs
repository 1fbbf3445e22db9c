/*
 * Holds the whole state of one tribe: bounded stats kept in IntInfo and FloatInfo wrappers, plus
 * sub-info objects that each receive this tribe when constructed. The constructor hooks the time
 * manager's day, month and year events, so daily growth, monthly power and yearly limits run
 * without outside calls. Most derived numbers add a flat effect and then scale it by a percentage
 * effect, with effects summed across the sub-infos by GetEffect. A new tribe is built with
 * Init(BornData) and a saved one is restored with Init(Hashtable) from the keys Pack writes. Both
 * finish by recomputing power, impact and member limits.
 */
namespace TribeMaster.Data
{
	using TribeMaster.Base;
	using TribeMaster.Conf;
	using System.Collections;
	using System.Collections.Generic;
	
	public class TribeInfo : BasicInfo
	{
		/// <summary>
		/// -1 marks a tribe with no identity yet; Init(BornData) and Init(Hashtable) replace it.
		/// </summary>
		private int _ident;

		private IntInfo _direct;
		private IntInfo _fortune;
		private IntInfo _timpact;
		private FloatInfo _cimpact;
		private FloatInfo _repute;
		private FloatInfo _physic;
		private FloatInfo _wisdom;
		private FloatInfo _search;
		private FloatInfo _train;
		private FloatInfo _power;

		private ValueInfo<bool> _godf;
		private ValueInfo<bool> _share;
		private ValueInfo<string> _name;

		private MemberInfo _member_info;
		private FigureInfo _figure_info;
		private SocialInfo _social_info;
		private TechInfo _tech_info;
		private GoodsInfo _goods_info;
		private AllocInfo _alloc_info;
		private BeastInfo _beast_info;
		private FightInfo _fight_info;
		private PolicyInfo _policy_info;
		private TempInfo _temp_info;
		private RecordInfo _record_info;
		private OrdealInfo _ordeal_info;

		private ITimeManager _time_manager;

		public RecordEvent OnRecordAppend;
		public NotifyEvent<int> OnCountChange;
		public NotifyEvent<int> OnObtfoodChange;
		public NotifyEvent<int> OnUsefoodChange;

		public TribeInfo(ITimeManager manager)
		{
			_ident = -1;
			_time_manager = manager;
			// These bounds are what Change and Update clamp to; for example, fortune stays in
			// 0..100 and repute in -100..100. Assigning the FloatInfo fields through Value skips
			// these bounds.
			_direct = new IntInfo(0, int.MinValue, int.MaxValue);
			_fortune = new IntInfo(0, 0, 100);
			_timpact = new IntInfo(0, 0, int.MaxValue);
			_cimpact = new FloatInfo(0, 0, 100);
			_repute = new FloatInfo(0, -100, 100);
			_physic = new FloatInfo(0, 0, 100);
			_wisdom = new FloatInfo(0, 0, 100);
			_search = new FloatInfo(0, 0, float.MaxValue);
			_train = new FloatInfo(0, 0, float.MaxValue);
			_power = new FloatInfo(0, 0, float.MaxValue);
			_godf = new ValueInfo<bool>(false); 
			_share = new ValueInfo<bool>(false); 
			_name = new ValueInfo<string>(string.Empty);
			// The sub-infos are built here, not in Init, so each one exists with a reference back
			// to this tribe before any Init runs.
			_member_info = new MemberInfo(this);
			_figure_info = new FigureInfo(this);
			_social_info = new SocialInfo(this);
			_tech_info = new TechInfo(this);
			_goods_info = new GoodsInfo(this);
			_alloc_info = new AllocInfo(this);
			_beast_info = new BeastInfo(this);
			_fight_info = new FightInfo(this);
			_policy_info = new PolicyInfo(this);
			_temp_info = new TempInfo(this);
			_record_info = new RecordInfo(this);
			_ordeal_info = new OrdealInfo(this);
			// After these subscriptions, the time manager drives OnDayChange, OnMonthChange and
			// OnYearChange for the rest of this object's life.
			manager.OnDayChange += OnDayChange;
			manager.OnMonthChange += OnMonthChange;
			manager.OnYearChange += OnYearChange;
		}

		public int Ident
		{ get { return _ident; } }

		public IntInfo Direct
		{ get { return _direct; } }

		public IntInfo Fortune
		{ get { return _fortune; } }

		public IntInfo Timpact
		{ get { return _timpact; } }

		public FloatInfo Cimpact
		{ get { return _cimpact; } }

		public FloatInfo Repute
		{ get { return _repute; } }

		public FloatInfo Physic
		{ get { return _physic; } }

		public FloatInfo Wisdom
		{ get { return _wisdom; } }

		public FloatInfo Search
		{ get { return _search; } }

		public FloatInfo Train
		{ get { return _train; } }

		public FloatInfo Power
		{ get { return _power; } }

		public ValueInfo<bool> Godf
		{ get { return _godf; } }

		public ValueInfo<bool> Share
		{ get { return _share; } }

		public ValueInfo<string> Name
		{ get { return _name; } }

		public MemberInfo MemberInfo
		{ get { return _member_info; } }

		public FigureInfo FigureInfo
		{ get { return _figure_info; } }

		public SocialInfo SocialInfo
		{ get { return _social_info; } }

		public TechInfo TechInfo
		{ get { return _tech_info; } }

		public GoodsInfo GoodsInfo
		{ get { return _goods_info; } }

		public AllocInfo AllocInfo
		{ get { return _alloc_info; } }

		public BeastInfo BeastInfo
		{ get { return _beast_info; } }

		public FightInfo FightInfo
		{ get { return _fight_info; } }

		public PolicyInfo PolicyInfo
		{ get { return _policy_info; } }

		public TempInfo TempInfo
		{ get { return _temp_info; } }

		public RecordInfo RecordInfo
		{ get { return _record_info; } }

		public OrdealInfo OrdealInfo
		{ get { return _ordeal_info; } }

		public ITimeManager TimeManager
		{ get { return _time_manager; } }

		public int TotalCount
		{ get { return _member_info.TotalCount + _figure_info.TotalCount; } }

		/// <summary>
		/// This counts only ordinary members, not figures, in the age section with key 2. CalcPower
		/// uses the same section.
		/// </summary>
		public int FightCount
		{ get { return _member_info.GetCount(ConfManager.Instance.SectionAges[2]); } }

		public int GetCount(SectionAge conf)
		{
			return _member_info.GetCount(conf) + _figure_info.GetCount(conf);
		}

		public int GetCount(SectionAge conf, ref int male, ref int female)
		{
			return _member_info.GetCount(conf, ref male, ref female) + _figure_info.GetCount(conf, ref male, ref female);
		}

		/// <summary>
		/// Promotes one ordinary member to a figure. Only RandomFigure1 entries whose birth year
		/// (current year minus the entry's age) still has members take part, and one is picked by
		/// weight. With eligible weights 3 and 5, the total is 8; a roll of 4 is not below 3, so it
		/// drops to 1 and lands on the second entry. Returns null when no entry is eligible.
		/// Random's upper bound is treated as exclusive here, as in InitMember's up_age + 1.
		/// </summary>
		public FigureData CreateFigure(int field)
		{
			int total = 0;
			MemberData md = null;
			ConfManager conf_manager = ConfManager.Instance;
			int year = _time_manager.CurrentYear;
			// 根据随机到的特定年龄列表，生成人物列表
			List<RandomFigure1> ages = new List<RandomFigure1>();
			foreach (RandomFigure1 rf in conf_manager.RandomFigure1s) {
				md = _member_info.GetMember(year - rf.age);
				if (md == null || md.TotalCount == 0) { continue; }
				total += rf.weight;
				ages.Add(rf);
			}
			if (total == 0) { return null; }
			// 获取特定年龄列表
			RandomFigure1 ret = null;
			int rand = conf_manager.Random(0, total);
			foreach (var item in ages) {
				if (rand < item.weight) { ret = item; break; }
				else { rand -= item.weight; }
			}
			// Despite its name, age holds a birth year here, which is the key GetMember takes; the
			// same value is passed to AddFigure.
			int age = year - ret.age;
			// 根据特定年龄，找出对应生灵
			md = _member_info.GetMember(age);
			int awake = conf_manager.GetTribeWisdom(_wisdom.Intv).awake_talent;
			FigureData data = null;
			// A male is taken while any remain, otherwise a female. The eligibility check above
			// ensures this group is not empty. One member leaves MemberInfo, so power is
			// recomputed before returning.
			if (md.MaleCount > 0) {
				md.UpdCount(-1, 0);
				data = _figure_info.AddFigure(age, 0, (int)FigureKind.People, field, awake);
			} else {
				md.UpdCount(0, -1);
				data = _figure_info.AddFigure(age, 1, (int)FigureKind.People, field, awake);
			}
			CalcPower();
			return data;
		}

		/// <summary>
		/// Notifies listeners with the new headcount, then refreshes power, impact (whose base
		/// depends on TotalCount) and the food listeners. Call it after any change to member or
		/// figure counts.
		/// </summary>
		public void DoCountChange()
		{
			if (OnCountChange != null) {
				OnCountChange(TotalCount);
			}
			CalcPower();
			CalcImpact();
			DoFoodChange();
		}

		public void DoFoodChange()
		{
			if (OnObtfoodChange != null) { OnObtfoodChange((int)GetObtFood()); }
			if (OnUsefoodChange != null) { OnUsefoodChange((int)GetUseFood()); }
		}

		public void AppendRecord(string data, bool flag = true)
		{
			if (OnRecordAppend != null) { OnRecordAppend(data, flag); }
		}

		/// <summary>
		/// Flat value first, then the percentage. With 50 from worked fields (capped by work
		/// limits) and 10 from effect 12, the base is 60; an effect 10012 of 20 adds 20%, giving
		/// 72.
		/// </summary>
		public float GetObtFood()
		{
			float value = CalcTvalue(1001, true) + GetEffect(12);
			value += value * (GetEffect(10012) / 100);
			return value;
		}
		
		/// <summary>
		/// Consumption is the headcount in each age section, members and figures alike, times that
		/// section's food per head, plus a flat effect and then a percentage effect.
		/// </summary>
		public float GetUseFood()
		{
			float value = 0;
			foreach (SectionAge conf in ConfManager.Instance.SectionAges.Values) {
				value += GetCount(conf) * conf.food;
			}
			value += GetEffect(13);
			value += value * (GetEffect(10013) / 100);
			return value;
		}

		public float GetCimpactGrow()
		{
			float value = GetEffect(115);
			value += value * (GetEffect(10115) / 100);
			return value;
		}

		public float GetReputeGrow()
		{
			float value = GetEffect(103);
			value += value * (GetEffect(10103) / 100);
			return value;
		}

		/// <summary>
		/// Growth is looked up from the ratio of food produced to food consumed and from the
		/// current physic level. When consumption is 0, the float division gives Infinity or NaN
		/// instead of throwing.
		/// </summary>
		public float GetPhysicGrow()
		{
			float food = GetObtFood();
			float tfood = GetUseFood();
			float value = ConfManager.Instance.GetSectionFood(food / tfood, (int)_physic.Value).physic + GetEffect(104);
			value += value * (GetEffect(10104) / 100);
			return value;
		}

		public float GetWisdomGrow()
		{
			float quiz = CalcTvalue(1002, false);
			// Wisdom growth uses quiz output per head of the whole tribe, and this field total is
			// not capped by work limits.
			float value = ConfManager.Instance.GetSectionQuiz(quiz / TotalCount, (int)_wisdom.Value).wisdom + GetEffect(105);
			value += value * (GetEffect(10105) / 100);
			return value;
		}

		public float GetSearchGrow()
		{
			// Search output from capped workers is divided by 100 before the flat effect is added.
			float value = CalcTvalue(1003, true) / 100 + GetEffect(106);
			value += value * (GetEffect(10106) / 100);
			return value;
		}

		public float GetTrainGrow()
		{
			float value = GetEffect(107);
			value += value * (GetEffect(10107) / 100);
			return value;
		}

		public float GetTalentGrow()
		{
			float value = GetEffect(109);
			value += value * (GetEffect(10109) / 100);
			return value;
		}

		/// <summary>
		/// Returns 1 for any field other than the current direction. For that field it uses the
		/// active dirt_speed value, with 0 treated as 1.
		/// </summary>
		public int GetDirectAdd(int field)
		{
			if (_direct.Value != field) { return 1; }
			int value = GameControl.Instance.ActiveManager.GetFuncInfo("dirt_speed");
			if (value == 0) { value = 1; }
			return value;
		}

		public float GetEffect(int key)
		{
			return 
				_tech_info.GetEffect(key) + _goods_info.GetEffect(key) + 
				_policy_info.GetEffect(key) + _temp_info.GetEffect(key) + 
				_beast_info.GetEffect(key);
		}

		/// <summary>
		/// The field-scoped sum also adds OrdealInfo, while policy and beast effects are still read
		/// without the field.
		/// </summary>
		public float GetEffect(int field, int key)
		{
			return
				_tech_info.GetEffect(field, key) + _goods_info.GetEffect(field, key) + 
				_policy_info.GetEffect(key) + _temp_info.GetEffect(field, key) +
				_beast_info.GetEffect(key) + _ordeal_info.GetEffect(field, key);
		}

		/// <summary>
		/// Example with no mode entry: work_limit 10 plus a flat effect of 2 gives 12, and a 50%
		/// effect adds (int)(12 * 0.5) = 6, for 18. Fractions are truncated at each cast.
		/// </summary>
		public int GetWlimit(int field)
		{
			FieldItem conf = ConfManager.Instance.FieldItems[field];
			int value = conf.work_limit + (int)GetEffect(conf.id, 10);
			value += (int)(value * GetWorkLimit(GetEffect(conf.id, 10010) / 100));
			return value;
		}

		public float GetFspeed(int field)
		{
			FieldItem conf = ConfManager.Instance.FieldItems[field];
			int eft_key = 1001;
			float speed = conf.GetEffect(eft_key);
			// Fields without effect 1001 return 0 at once. The rate is floored at 0, so a -150%
			// modifier gives 0 rather than a negative speed.
			if (speed == 0) { return speed; }
			int ratio_key = eft_key + EffectConst.ValueToRate;
			float ratio = 1 + GetEffect(field, ratio_key) / 100f;
			if (ratio < 0) { ratio = 0; }
			return speed * ratio;
		}

		/// <summary>
		/// Gives per-person power for the current physic level, raised by effect 10008 and the
		/// training level's power_ratio taken as one combined percentage. CalcPower applies the
		/// same scaling to the whole fighting group.
		/// </summary>
		public float GetSpower()
		{
			ConfManager cmanager = ConfManager.Instance;
			float value = cmanager.GetTribePhysic(_physic.Intv).single_power;
			float ratio = GetEffect(10008);
			ratio += cmanager.GetTribeTrain(_train.Intv).power_ratio;
			value += value * (ratio / 100);
			return value;
		}

		public float GetMedical()
		{
			float value = GetEffect(14);
			value += value * (GetEffect(10014) / 100);
			return value;
		}

		public void CalcImpact()
		{
			// Base impact comes from the tribe level for the current headcount, and each listed
			// sub-info adds its own share. Update then clamps the total to the 0 lower bound set
			// in the constructor.
			int impact = ConfManager.Instance.GetTribeLevel(TotalCount).impact;
			impact += _tech_info.GetImpact() + _goods_info.GetImpact() + _beast_info.GetImpact() + _fight_info.GetImpact() + _ordeal_info.GetImpact();
			_timpact.Update(impact);
		}

		public void CalcPower()
		{
			ConfManager cmanager = ConfManager.Instance;
			// Example: 10 fighting-age members at 5 each give 50; a flat effect 8 of 0 keeps 50; a
			// combined ratio of 20 raises it to 60. Figures do not count here.
			float value = _member_info.GetCount(cmanager.SectionAges[2]) * cmanager.GetTribePhysic(_physic.Intv).single_power;
			value += GetEffect(8);
			float ratio = GetEffect(10008);
			ratio += cmanager.GetTribeTrain(_train.Intv).power_ratio;
			value += value * (ratio / 100);
			_power.Update(value);
		}

		/// <summary>
		/// With no ModeItems entry for the current game mode, the configured cost is used as it is.
		/// Otherwise it is multiplied by that mode's ratio.
		/// </summary>
		public int GetTechExpend(FieldTech conf)
		{
			int mode = (int)GameControl.Instance.GameMode;
			ConfManager manager = ConfManager.Instance;
			if (!manager.ModeItems.ContainsKey(mode)) {
				return conf.expend;
			} else {
				return conf.expend * manager.ModeItems[mode].tech_ratio;
			}
		}

		public int GetFigureExpend(FieldItem conf)
		{
			int mode = (int)GameControl.Instance.GameMode;
			ConfManager manager = ConfManager.Instance;
			if (!manager.ModeItems.ContainsKey(mode)) {
				return conf.figure;
			} else {
				return conf.figure * manager.ModeItems[mode].figure_ratio;
			}
		}

		public float GetWorkLimit(float ratio)
		{
			int mode = (int)GameControl.Instance.GameMode;
			ConfManager manager = ConfManager.Instance;
			if (!manager.ModeItems.ContainsKey(mode)) {
				return ratio;
			} else {
				return manager.ModeItems[mode].work_limit * ratio;
			}
		}

		/// <summary>
		/// Applies an effect through Change, so results are clamped to each stat's bounds. Fortune
		/// takes the truncated integer, and any type without a case is ignored.
		/// </summary>
		public void HandleEffect(int type, float value)
		{
			switch ((EffectType)type) {
				case EffectType.Fortune: _fortune.Change((int)value); break;
				case EffectType.Repute: _repute.Change(value); break;
				case EffectType.Physic: _physic.Change(value); break;
				case EffectType.Wisdom: _wisdom.Change(value); break;
				case EffectType.Search: _search.Change(value); break;
				case EffectType.Train: _train.Change(value); break;
				case EffectType.Cimpact: _cimpact.Change(value); break;
				case EffectType.Talent: _figure_info.AddTalent(value); break;
			}
		}

		public void HandleEffect(Dictionary<int, float> effects)
		{
			foreach (var item in effects) {
				HandleEffect(item.Key, item.Value);
			}
		}

		/// <summary>
		/// Each stat moves once per day by its current growth. Because Change clamps, growth that
		/// would pass a bound stops at it, and negative growth lowers the stat.
		/// </summary>
		private void OnDayChange()
		{
			_cimpact.Change(GetCimpactGrow());
			_repute.Change(GetReputeGrow());
			_physic.Change(GetPhysicGrow());
			_wisdom.Change(GetWisdomGrow());
			_search.Change(GetSearchGrow());
			_train.Change(GetTrainGrow());
		}

		private void OnMonthChange()
		{
			CalcPower();
		}

		private void OnYearChange()
		{
			// Member limits are recalculated every year. Godf is set when the year is a multiple
			// of the GodfYear setting, and nothing here clears it again. A GodfYear of 0 makes the
			// modulo throw DivideByZeroException.
			_member_info.CalcLimit();
			int year = ConfManager.Instance.GlobalInfos["GodfYear"];
			if (_time_manager.CurrentYear % year == 0) { _godf.Update(true); }
		}

		/// <summary>
		/// Sums, over every field that carries the effect key, the per-worker value times the
		/// field's rate times the allocated workers, with workers optionally capped at the field's
		/// work limit. Example: value 2, 8 workers, limit 5 and rate 1.1 give 2 * 1.1 * 5 = 11, or
		/// 17.6 without the cap. Negative rates are floored at 0.
		/// </summary>
		private float CalcTvalue(int key, bool limit)
		{
			int count, limit_val;
			float result = 0;
			float ratio, value;
			int ratio_key = key + EffectConst.ValueToRate;
			foreach (FieldItem conf in ConfManager.Instance.FieldItems.Values) {
				value = conf.GetEffect(key);
				if (value == 0) { continue; }
				count = _alloc_info.GetAlloc(conf.id).Count;
				ratio = 1 + GetEffect(conf.id, ratio_key) / 100;
				if (ratio < 0) { ratio = 0; }
				if (limit) {
					limit_val = GetWlimit(conf.id);
					if (limit_val < count) { count = limit_val; }
				}
				result += value * ratio * count;
			}
			return result;
		}

		private void InitCustom()
		{
			// Each fixed tribe and fixed figure from CustomManager is added, and its ID is
			// recorded in RecordInfo.
			CustomManager cmanager = GameControl.Instance.CustomManager;
			foreach (var item in cmanager.FixedTribes) {
				_social_info.AddSocial(item);
				_record_info.AddCustomt(item.ID);
			}
			foreach (var item in cmanager.FixedFigures) {
				_figure_info.AddFigure(item);
				_record_info.AddCustomf(item.ID);
			}
		}

		private void InitChannel()
		{
			IChnlManager manager = ChnlHandler.Instance.Manager;
			// Without a channel manager no goods are added. Otherwise each listed goods id is
			// added with 0 as the second argument.
			if (manager != null) {
				List<int> goods = manager.GetGoods();
				foreach (int item in goods) {
					_goods_info.AddGoods(item, 0);
				}
			}
		}

		private void InitMember(int born_id, int member_count)
		{
			ConfManager manager = ConfManager.Instance;
			int year = _time_manager.CurrentYear;
			int rand, age, male, female;
			List<BornRand> born_rands = manager.BornRands[born_id];
			int i = 0;
			// Each pass rolls 0..99 against the weights taken in turn. A roll beyond the total
			// weight adds nobody, so i counts only members actually added. born_rand.male is the
			// percent chance of a male, and the age range includes up_age. A member_count of 0 or
			// less adds nobody.
			while (i < member_count) {
				rand = manager.Random(0, 100);
				foreach (BornRand born_rand in born_rands) {
					if (rand < born_rand.weight) {
						if (manager.Random(0, 100) < born_rand.male) { male = 1; female = 0; }
						else { male = 0; female = 1; }
						age = manager.Random(born_rand.down_age, born_rand.up_age + 1);
						_member_info.UpdMember(year - age, male, female);
						i++;
						break;
					} else {
						rand -= born_rand.weight;
					}
				}
			}
		}
		
		/// <summary>
		/// Values are assigned through Value rather than Update; for the FloatInfo fields this
		/// means no events and no clamping.
		/// </summary>
		private void Reset()
		{
			_ident = -1;
			_name.Value = string.Empty;
			_godf.Value = false;
			_share.Value = false;
			_direct.Value = 0;
			_fortune.Value = 0;
			_timpact.Value = 0;
			_cimpact.Value = 0;
			_repute.Value = 0;
			_physic.Value = 0;
			_wisdom.Value = 0;
			_search.Value = 0;
			_train.Value = 0;
			_power.Value = 0;
		}

		public override void Init()
		{
			_member_info.Init();
			_figure_info.Init();
			_social_info.Init();
			_tech_info.Init();
			_goods_info.Init();
			_alloc_info.Init();
			_beast_info.Init();
			_fight_info.Init();
			_policy_info.Init();
			_temp_info.Init();
			_record_info.Init();
			_ordeal_info.Init();
		}

		/// <summary>
		/// Order matters here. Reset runs first, then the config values are set. Achievement
		/// bonuses and at most one matching fixed-name bonus follow through Change, so they clamp.
		/// Sub-info Init runs next. Members are added after that, their count drawn from the
		/// inclusive count range minus the figures FigureInfo holds at that point. Custom entries
		/// and goods come after the members, and derived values are computed last, once every input
		/// exists.
		/// </summary>
		public virtual void Init(BornData data)
		{
			Reset();
			_ident = data.Conf.id;
			_name.Value = data.Name;
			_fortune.Value = data.Conf.fortune;
			_cimpact.Value = data.Conf.impact;
			_repute.Value = data.Conf.repute;
			_physic.Value = data.Conf.physic;
			_wisdom.Value = data.Conf.wisdom;
			AchievManager amanager = GameControl.Instance.AchievManager;
			_fortune.Change((int)amanager.GetEffect((int)EffectType.Fortune));
			_cimpact.Change(amanager.GetEffect((int)EffectType.Cimpact));
			_repute.Change(amanager.GetEffect((int)EffectType.Repute));
			_physic.Change(amanager.GetEffect((int)EffectType.Physic));
			_wisdom.Change(amanager.GetEffect((int)EffectType.Wisdom));
			CustomManager cmanager = GameControl.Instance.CustomManager;
			foreach (var item in cmanager.FixedNames) {
				if (item.Name != data.Name) { continue; }
				_fortune.Change(item.Fortune);
				_cimpact.Change(item.Cimpact);
				_repute.Change(item.Repute);
				_physic.Change(item.Physic);
				_wisdom.Change(item.Wisdom);
				break;
			}
			Init();
			int count = ConfManager.Instance.Random(data.Conf.count[0], data.Conf.count[1] + 1) - _figure_info.TotalCount;
			InitMember(data.Conf.id, count);
			InitCustom();
			InitChannel();
			CalcPower();
			CalcImpact();
			_member_info.CalcLimit();
		}

		public override void Init(Hashtable table)
		{
			Reset();
			// A null table keeps the reset values and skips sub-info Init entirely.
			if (table == null) { return; }
			// Missing keys keep the reset values. Present ones are parsed from their string form,
			// so a malformed value throws FormatException.
			_ident = !table.ContainsKey("ident") ? _ident : int.Parse(table["ident"].ToString());
			_name.Value = !table.ContainsKey("name") ? _name.Value : table["name"].ToString();
			_godf.Value = !table.ContainsKey("godf") ? _godf.Value : bool.Parse(table["godf"].ToString());
			_share.Value = !table.ContainsKey("share") ? _share.Value : bool.Parse(table["share"].ToString());
			_direct.Value = !table.ContainsKey("direct") ? _direct.Value : int.Parse(table["direct"].ToString());
			_fortune.Value = !table.ContainsKey("fortune") ? _fortune.Value : int.Parse(table["fortune"].ToString());
			_timpact.Value = !table.ContainsKey("timpact") ? _timpact.Value : int.Parse(table["timpact"].ToString());
			_cimpact.Value = !table.ContainsKey("cimpact") ? _cimpact.Value : float.Parse(table["cimpact"].ToString());
			_repute.Value = !table.ContainsKey("repute") ? _repute.Value : float.Parse(table["repute"].ToString());
			_physic.Value = !table.ContainsKey("physic") ? _physic.Value : float.Parse(table["physic"].ToString());
			_wisdom.Value = !table.ContainsKey("wisdom") ? _wisdom.Value : float.Parse(table["wisdom"].ToString());
			_search.Value = !table.ContainsKey("search") ? _search.Value : float.Parse(table["search"].ToString());
			_train.Value = !table.ContainsKey("train") ? _train.Value : float.Parse(table["train"].ToString());
			_power.Value = !table.ContainsKey("power") ? _power.Value : float.Parse(table["power"].ToString());
			// A missing sub-table makes the Hashtable indexer return null, and as also yields null
			// for a value that is not a Hashtable, so the sub-info receives null in either case.
			_member_info.Init(table["member"] as Hashtable);
			_figure_info.Init(table["figure"] as Hashtable);
			_social_info.Init(table["social"] as Hashtable);
			_tech_info.Init(table["tech"] as Hashtable);
			_goods_info.Init(table["goods"] as Hashtable);
			_alloc_info.Init(table["alloc"] as Hashtable);
			_beast_info.Init(table["beast"] as Hashtable);
			_fight_info.Init(table["fight"] as Hashtable);
			_policy_info.Init(table["policy"] as Hashtable);
			_temp_info.Init(table["temp"] as Hashtable);
			_record_info.Init(table["record"] as Hashtable);
			_ordeal_info.Init(table["ordeal"] as Hashtable);
			// Pack stores power and impact, but both are recomputed here from the restored parts.
			CalcPower();
			CalcImpact();
			_member_info.CalcLimit();
		}

		/// <summary>
		/// The keys match those Init(Hashtable) reads, and each sub-info packs itself under its own
		/// key.
		/// </summary>
		public override Hashtable Pack()
		{
			return new Hashtable()
			{
				{ "ident", _ident },
				{ "name", _name.Value },
				{ "godf", _godf.Value },
				{ "share", _share.Value },
				{ "direct", _direct.Value },
				{ "fortune", _fortune.Value },
				{ "timpact", _timpact.Value },
				{ "cimpact", _cimpact.Value },
				{ "repute", _repute.Value },
				{ "physic", _physic.Value },
				{ "wisdom", _wisdom.Value },
				{ "search", _search.Value },
				{ "train", _train.Value },
				{ "power", _power.Value },
				{ "member", _member_info.Pack() },
				{ "figure", _figure_info.Pack() },
				{ "social", _social_info.Pack() },
				{ "tech", _tech_info.Pack() },
				{ "goods", _goods_info.Pack() },
				{ "alloc", _alloc_info.Pack() },
				{ "beast", _beast_info.Pack() },
				{ "fight", _fight_info.Pack() },
				{ "policy", _policy_info.Pack() },
				{ "temp", _temp_info.Pack() },
				{ "record", _record_info.Pack() },
				{ "ordeal", _ordeal_info.Pack() },
			};
		}
	}
}
