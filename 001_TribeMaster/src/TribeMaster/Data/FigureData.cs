/*
 * Holds the tribe's people and the research they produce. FigureData is one person's saved record:
 * id, sex, birth year, name, type, field and a field value kept in a FloatInfo built with bounds 0
 * and 100, plus parent and child ids. FigureInfo keeps all people in a dictionary keyed by ids
 * from a rising counter, tracks the names in use so random names prefer unused ones, and counts
 * people by age and sex against the current year. Each day it grows everyone's field value, turns
 * the field values of people at or past StudyAgeLimit into study points per field and spends them
 * on a random affordable tech the tribe lacks. Adding a person and the yearly tick open
 * allocations for fields that gain someone of study age.
 */
using System.Collections.Generic;

namespace TribeMaster.Data {
	
	//人物属性
	public class FigureData : BasicInfo
    {
        //ID
        private int _id;

        //性别  0为男，1为女
        private int _sex;

        //出生年
        private int _birth;

        //真实姓名
        private string _name;

        //人物类型 1酋长 2庇护者 3外勤者 4儿童  5避难者 6奴隶 7战士 8弓箭手 9长矛手
        private int _type;

        //擅长领域    1为狩猎 2为采集  3为农业  4为手工业 5为科技 6为礼仪 7为战时 8为学术
        private int _fieldt;

        //领域值
        private FloatInfo _fieldv;

        //父亲
        private int _father;

        //母亲
        private int _mother;
        
        //子女ID
        private List<int> _childs;

        public FigureData()
        {
            _id = 0;
            _sex = 0;
            _birth = 0;
            _name = string.Empty;
            _type = 0;
            _fieldt = 0;
            // Both parents stay -1 until SetParent is called.
            _father = -1;
            _mother = -1;
            _childs = new List<int>();
            _fieldv = new FloatInfo(0, 0, 100);
        }

        public FigureData(int id, int sex, int birth, string name, int type, int fieldt, float fieldv)
        {
            _id = id;
            _sex = sex;
            _birth = birth;
            _name = name;
            _type = type;
            _fieldt = fieldt;
            _father = -1;
            _mother = -1;
            _childs = new List<int>();
            _fieldv = new FloatInfo(fieldv, 0, 100);
        }

        //ID
        public int ID { get { return _id; } }

        //性别  0为男，1为女
        public int Sex { get { return _sex; } }

        //出生年
        public int Birth { get { return _birth; } }

        //真实姓名
        public string Name { get { return _name; } }

        //人物类型 1酋长 2庇护者 3外勤者 4儿童    5避难者 6奴隶 7战士 8弓箭手 9长矛手
        public int Type { get { return _type; } }

        //擅长领域, 1为狩猎 2为采集  3为农业  4为手工业 5为科技 6为礼仪 7为战时 8为学术
        public int Fieldt { get { return _fieldt; } }

        //领域值
        public float Fieldv { get { return _fieldv.Value; } }

        //父亲
        public int Father { get { return _father; } }

        //母亲
        public int Mother { get { return _mother; } }

        //子女ID
        public List<int> Childs { get { return _childs; } }

        //是否是酋长
        public bool IsChief()
        {
            return (int)FigureKind.Chief == _type;
        }

        //领域值改变
        public void ChangeField(float value)
        {
            // Relative change: AddTalent, AddFigure and the daily growth pass increments here
            // rather than setting the value.
            _fieldv.Change(value);
        }

		//修改类型
		public void ChangeType(int type) {
			_type = type;
		}

        //设置父亲、母亲
        public void SetParent(int father, int mother)
        {
            _father = father;
            _mother = mother;
        }

        //添加孩子
        public void AddChild(int child)
        {
            _childs.Add(child);
        }

		public void Reset()
		{
            // Only the child list is cleared; the other fields keep their values, so Init(table)
            // overwrites just the keys the table contains.
            _childs.Clear();
        }

		public override void Init() {
			Reset();
		}

		public override void Init(System.Collections.Hashtable table) {
			Reset();
			if (null == table)
			{
				return;
			}

			// Each value is read through ToString and parsed, so numbers stored as numbers or as
			// strings both load; a missing key keeps the current value, which for a new FigureData
			// is the constructor default.
			_id = !table.ContainsKey("id") ? _id : int.Parse(table["id"].ToString());
			_sex = !table.ContainsKey("sex") ? _sex : int.Parse(table["sex"].ToString());
			_birth = !table.ContainsKey("birth") ? _birth : int.Parse(table["birth"].ToString());
			_name = !table.ContainsKey("name") ? _name : table["name"].ToString();
			_type = !table.ContainsKey("type") ? _type : int.Parse(table["type"].ToString());
			_fieldt = !table.ContainsKey("fieldt") ? _fieldt : int.Parse(table["fieldt"].ToString());
            // The loaded field value is assigned directly instead of going through Change.
            _fieldv.Value = !table.ContainsKey("fieldv") ? _fieldv.Value : float.Parse(table["fieldv"].ToString());
            _father = !table.ContainsKey("father") ? _father : int.Parse(table["father"].ToString());
            _mother = !table.ContainsKey("mother") ? _mother : int.Parse(table["mother"].ToString());

            if (table.ContainsKey("childs"))
            {
                // Children are decoded into the list that Reset has just emptied.
                Base.HashCodeTool.Decode(table["childs"] as System.Collections.ArrayList, _childs);
            }
        }

		public override System.Collections.Hashtable Pack()
        {
			// Uses the same keys that Init(table) reads.
			return new System.Collections.Hashtable()
			{
				{"id", _id},
				{"sex", _sex},
				{"birth", _birth},
				{"name", _name},
				{"type", _type},
				{"fieldt", _fieldt},
                { "fieldv", _fieldv.Value},
                { "father", _father},
                { "mother", _mother},
                { "childs", Base.HashCodeTool.Encode(_childs)}
				
			};
		}
	}

    //人物属性
    public class FigureInfo : CommonInfo
    {
        //人物编号ID
        private int _figure_index;

        //人物姓名集
        private HashSet<string> _name_set;

        //积分数
        private Dictionary<int, float> _point_dict;

        //人物字典
        private Dictionary<int, FigureData> _figure_dict;

        //科技发明事件
        public NotifyEvent<int> OnTechInvent;

        //总分配事件
        public NotifyEvent<int> OnAllocOpen;

        public FigureInfo(TribeInfo tribe) : base(tribe)
        {
            // The counter holds the last id handed out; AddFigure increments it before use, so ids
            // start at 1.
            _figure_index = 0;
            _name_set = new HashSet<string>();
            _point_dict = new Dictionary<int, float>();
            _figure_dict = new Dictionary<int, FigureData>();
        }

        //人物字典
        public Dictionary<int, FigureData> FigureDict { get { return _figure_dict; } }

        //总人数
        public int TotalCount { get { return _figure_dict.Count; } }

        //属性人数
        public int GetCount(Conf.SectionAge conf)
        {
            int result = 0;
            int age = 0;

            int current_year = _tribe_info.TimeManager.CurrentYear;
            foreach (FigureData oData in _figure_dict.Values)
            {
                // Age is the current year minus the birth year and both limits are inclusive, e.g.
                // in year 30 someone born in 18 is 12 and counts for a 10 to 15 section.
                age = current_year - oData.Birth;
                if(  conf.down_limit <= age&& conf.up_limit >= age)
                {
                    result ++;
                }
            }
            return result;
        }

        //属性人数
        public int GetCount(Conf.SectionAge conf, ref int male, ref int female)
        {
            int result = 0;
            int age = 0;

            int current_year = _tribe_info.TimeManager.CurrentYear;
            foreach (FigureData oData in _figure_dict.Values)
            {
                age = current_year - oData.Birth;
                if (conf.down_limit <= age && conf.up_limit >= age)
                {
                    result++;

                    // male and female are added to rather than reset, so a caller can total
                    // several sections in the same variables; sex 0 counts as male and any other
                    // value as female.
                    if (oData.Sex == 0) male = male + 1;
                    else female = female + 1;
                }
            }
            return result;
        }

        public int GetCount(int age, out int male, out int female)
        {
            int result = 0;
            male = 0;
            female = 0;

            int current_year = _tribe_info.TimeManager.CurrentYear;
            foreach (FigureData oData in _figure_dict.Values)
            {
                // Matches exactly one age, and unlike the ref version the counters are zeroed
                // first.
                if (current_year - age == oData.Birth)
                {
                    result++;

                    if (oData.Sex == 0) male = male + 1;
                    else female = female + 1;
                }
            }
            return result;
        }

        //首领数据
        public FigureData GetChief()
        {
            // Returns the first chief in dictionary order, or null when there is none.
            int ident = (int)FigureKind.Chief;  //酋长类型
            foreach (FigureData oData in _figure_dict.Values)
            {
                if (oData.Type == ident)
                {
                    return oData;
                }
            }

            return null;
        }

        //全员天赋值变化
        public void AddTalent(float value)
        {
            // Everyone gets the same relative change, whatever their age or field.
            foreach (FigureData pData in _figure_dict.Values) pData.ChangeField(value);
        }

        //是否存在人物
        public bool ExistFigure(int field)
        {
            foreach (FigureData pData in _figure_dict.Values)
            {
                // True if anyone has this field, whatever their age.
                if (pData.Fieldt == field) return true;
            }
            return false;
        }

        //获取人物列表
        public List<FigureData> GetFigures(int type)
        {
            List<FigureData> result = new List<FigureData>();

            foreach (FigureData pData in _figure_dict.Values)
            {
                if (pData.Type == type) result.Add(pData);
            }

            return result;
        }
        
		//获取人物
		public FigureData GetFigure(int id)
		{
            if (!_figure_dict.ContainsKey(id)) return null;

            return _figure_dict[id];
		}

        //删除人物
        public void DelFigure(int id)
        {
            if (!_figure_dict.ContainsKey(id)) return;

            FigureData data = _figure_dict[id];
            // The name leaves the set so RandomName can offer it again; the set holds each name
            // once, so this also frees a name another person may still carry.
            _name_set.Remove(data.Name);
            _figure_dict.Remove(id);
        }

		//增加人物
		public FigureData AddFigure(Conf.FigureItem item)
		{
            // The figure starts with talent 0 and then gets a random increase from the tribe's
            // BornItem range, inclusive of the upper bound, or 20..99 for a tribe without one.
            FigureData result = AddFigure(item.birth, item.sex, item.name, item.type, item.@field, 0);

            Conf.ConfManager conf = Conf.ConfManager.Instance;
            if (!conf.BornItems.ContainsKey(_tribe_info.Ident))
            {
                result.ChangeField(Conf.ConfManager.Instance.Random(20, 100));
            }
            else
            {
                Conf.BornItem born = conf.BornItems[_tribe_info.Ident];
                result.ChangeField(Conf.ConfManager.Instance.Random(born.talent[0], born.talent[1]+1));
            }

            return result;
        }

        //增加人物
        public FigureData AddFigure(CustomFigure figure)
        {
            // Birth year comes from the requested age, e.g. age 16 in year 100 gives 84; a
            // negative Sex asks for a sex drawn for that age, and an empty Name asks for a random
            // name.
            int birth = _tribe_info.TimeManager.CurrentYear - figure.Age;
            int sex = figure.Sex;
            if (sex < 0)
            {
                sex = RandomSex(figure.Age);
            }

            string name = figure.Name;
            if (name == string.Empty)
            {
                name = RandomName();
            }

            return AddFigure(birth, sex, name, figure.Type, figure.Fieldt, figure.Fieldv);
        }

        //增加人物
        public FigureData AddFigure(Conf.FigureItem item, float fieldv)
        {
            return AddFigure(item.birth, item.sex, item.name, item.type, item.@field, fieldv);
        }

        //增加人物
        public FigureData AddFigure(int birth, int sex, int type, int fieldt, float fieldv)
        {
            return AddFigure(birth, sex, RandomName(), type, fieldt, fieldv);
        }

        //增加人物
        public FigureData AddFigure(int birth, int sex, string name, int type, int fieldt, float fieldv)
        {
            // DelFigure does not lower the counter, so deleted ids are not handed out again until
            // Reset.
            _figure_index++;

            FigureData result = new FigureData(_figure_index, sex, birth, name, type, fieldt, fieldv);

            _figure_dict[result.ID] = result;

            // A name already in the set is absorbed without error.
            _name_set.Add(result.Name);

            //若在研究年龄范围内，开启对应的分配功能
            Conf.ConfManager conf = Conf.ConfManager.Instance;
            int limit = conf.GlobalInfos["StudyAgeLimit"];
            // A person already at study age whose field has a FieldItems entry opens that field's
            // allocation once, e.g. with StudyAgeLimit 14 someone born in 36 qualifies in year 50.
            // OnAllocOpen carries the new person's id; people who reach study age later are picked
            // up by YearHandle.
            if (limit <= _tribe_info.TimeManager.CurrentYear - birth && conf.FieldItems.ContainsKey(fieldt))
            {
                AllocData alloc = _tribe_info.AllocInfo.GetAlloc(fieldt);
                if (null != alloc && 0 == alloc.Open)
                {
                    alloc.Open = 1;
                    DoNotifyEvent(OnAllocOpen, result.ID);
                }
            }

            return result;
		}

        //获取研究点数
        public float GetStudyPoint(int field)
        {
            // A field that has never earned points reports 0.
            if (!_point_dict.ContainsKey(field)) return 0;

            return _point_dict[field];
        }

        //获取研究速度
        public float GetStudySpeed(int field)
        {
            float count = 0;

            Conf.ConfManager conf = Conf.ConfManager.Instance;
            //研究开始年龄
            int limit = conf.GlobalInfos["StudyAgeLimit"];
            //当前年份
            int current_year = _tribe_info.TimeManager.CurrentYear;
            foreach (FigureData pData in _figure_dict.Values)
            {
                //若年龄未达限制
                if (limit > current_year - pData.Birth) continue;

                //若领域不匹配
                if (pData.Fieldt != field) continue;

                //单人研究点数
                count = count + pData.Fieldv / 100;
            }

            //研究上限
            float limit_count = conf.FieldItems[field].study_limit;
            // Summed talent is capped per field and then scaled by the tribe's effect for that
            // field, e.g. talents 80 and 60 sum to 1.4, a study_limit of 1 caps it, and an effect
            // of 20 gives 1.2. The field needs a FieldItems entry; Dayhandle applies the same
            // formula to each day's gain.
            if (count > limit_count)
            {
                count = limit_count;
            }

            //获取增速属性
            int fieldx = field + Conf.EffectConst.FieldToStudyDR;
            float variation = _tribe_info.GetEffect(fieldx);
            count *= (1 + variation / 100);

            return count;
        }

        //获取研究科技
        public Conf.FieldTech GetStudyTech(int field)
        {
            Conf.ConfManager conf = Conf.ConfManager.Instance;
            TechInfo tech_info = _tribe_info.TechInfo;

            // Returns the first tech in the field's configured order that the tribe lacks, or null
            // when all are known or the field has no list; point cost is not checked here.
            if (conf.FieldTech2s.ContainsKey(field))
            {
                foreach (Conf.FieldTech pTech in conf.FieldTech2s[field])
                {
                    //若不存在，直接发明返回
                    if (!tech_info.IsExist(pTech.id))
                    {
                        return pTech;
                    }
                }
            }

            return null;
        }

		//日回调
		protected override void Dayhandle()
        {
            Conf.ConfManager conf = Conf.ConfManager.Instance;

            //研究开始年龄
            int limit = conf.GlobalInfos["StudyAgeLimit"];

            int fieldx;

            //当前年份
            int current_year = _tribe_info.TimeManager.CurrentYear;

            //数据变化
            float talent_grow = _tribe_info.GetTalentGrow();

            //所有人物积分投入
            Dictionary<int, float> point_dict = new Dictionary<int, float>();
            // Talent growth is applied before the age check, so under-age people grow too; only
            // people at or past StudyAgeLimit add Fieldv/100 to their field's daily total.
            foreach (FigureData pData in _figure_dict.Values)
            {
                //天赋值变化
                pData.ChangeField(talent_grow);

                //若年龄未达限制
                if (limit > current_year - pData.Birth) continue;

                if (point_dict.ContainsKey(pData.Fieldt))
                {
                    point_dict[pData.Fieldt] += pData.Fieldv / 100;
                }
                else
                {
                    point_dict[pData.Fieldt] = pData.Fieldv / 100;
                }
            }

            float count, limit_count, variation;
            //遍历积分
            foreach (KeyValuePair<int, float> pData in point_dict)
            {
                // Every field held by someone of study age needs a FieldItems entry. The capped
                // total is scaled by the field's effect and added to the saved points, so unspent
                // points build up from day to day.
                count = pData.Value;
                limit_count = conf.FieldItems[pData.Key].study_limit;
                if (count > limit_count)
                {
                    count = limit_count;
                }
                fieldx = pData.Key + Conf.EffectConst.FieldToStudyDR;
                variation = _tribe_info.GetEffect(fieldx);

                if(_point_dict.ContainsKey(pData.Key))
                {
                    _point_dict[pData.Key] += count * (1 + variation / 100);
                }
                else
                {
                    _point_dict[pData.Key] = count * (1 + variation / 100);
                }
            }
            
            //研究成果
            Conf.FieldTech new_tech;
            TechInfo tech_info = _tribe_info.TechInfo;

            Dictionary<int, float> cost_dict = new Dictionary<int, float>();
            //待选的科技
            List<Conf.FieldTech> candidates = new List<Conf.FieldTech>();
            // At most one tech is invented per field per day: among the field's techs that the
            // tribe lacks and whose expense fits within the field's points, one is drawn at
            // random.
            foreach (KeyValuePair<int, float> pData in _point_dict)
            {
                candidates.Clear();

                //查找该领域科技
                if( conf.FieldTech2s.ContainsKey(pData.Key))
                {
                    foreach(Conf.FieldTech pTech in conf.FieldTech2s[pData.Key])
                    {
                        //若积分足够 且 不存在，添加待选科技
                        if (_tribe_info.GetTechExpend(pTech) <= pData.Value && !tech_info.IsExist(pTech.id))
                        {
                            candidates.Add(pTech);
                        }
                    }
                }

                //若候选数量为空，跳过该领域
                if (0 == candidates.Count)
                {
                    continue;
                }

                //随机抽取科技
                new_tech = candidates[Conf.ConfManager.Instance.Random(0, candidates.Count)];
                _tribe_info.TechInfo.AddTech(new_tech.id, new_tech.field, Conf.SourceType.Study);
                DoNotifyEvent(OnTechInvent, new_tech.id);

                // Costs are collected here and subtracted only after the loop, so _point_dict is
                // not modified while it is being enumerated.
                cost_dict[pData.Key] = _tribe_info.GetTechExpend(new_tech);
            }

            //积分扣除
            foreach (KeyValuePair<int, float> pData in cost_dict)
            {
                // Only the chosen tech's expense is deducted, and any leftover points carry over
                // to the next day.
                _point_dict[pData.Key] -= pData.Value;
            }
        }

        // 年变化事件
        protected override void YearHandle()
        {
            Conf.ConfManager conf = Conf.ConfManager.Instance;

            //研究开始年龄
            int limit = conf.GlobalInfos["StudyAgeLimit"];

            //计算年龄
            int current_year = _tribe_info.TimeManager.CurrentYear;

            // Yearly catch-up for allocations not opened when figures were added, such as children
            // reaching study age. OnAllocOpen fires once, for the first qualifying figure.
            foreach (AllocData pData in _tribe_info.AllocInfo.AllocDict.Values)
            {
                if(0 == pData.Open)
                {
                    foreach (FigureData oData in _figure_dict.Values)
                    {
                        if (oData.Fieldt == pData.Field && limit <= current_year - oData.Birth)
                        {
                            pData.Open = 1;
                            DoNotifyEvent(OnAllocOpen, oData.ID);
                            break;
                        }
                    }
                }
            }
        }

        //随机性别
        private int RandomSex(int age)
        {
            Conf.ConfManager conf = Conf.ConfManager.Instance;
            // The first age section that contains the age picks the sex through the configured
            // draw; ages outside every section get an even draw, where rolls 0 to 49 give 0.
            foreach (Conf.SectionAge pAge in conf.SectionAges.Values)
            {
                if (pAge.down_limit <= age && pAge.up_limit >= age)
                {
                    return conf.RandPeopleSex(pAge.id);
                }
            }

            if (conf.Random(0, 100) < 50)
            {
                return 0;
            }

            return 1;
        }

        //随机姓名
        private string RandomName()
        {
            List<string> candidates = new List<string>();

            Conf.ConfManager conf = Conf.ConfManager.Instance;
            foreach (string pName in conf.FigureNames)
            {
                if (!_name_set.Contains(pName))
                {
                    candidates.Add(pName);
                }
            }

            // When every configured name is taken, the full list is used, so names can repeat.
            if(0 == candidates.Count)
            {
                candidates =conf.FigureNames;
            }

            return candidates[conf.Random(0, candidates.Count)];
        }

        private void Reset()
        {
            _figure_index = 0;

            _name_set.Clear();

            _point_dict.Clear();

            _figure_dict.Clear();
        }

        public override void Init()
        {
            Reset();

            Conf.ConfManager conf = Conf.ConfManager.Instance;

            // Fresh start: every FigureItem with a non-zero build goes through AddFigure(item), so
            // each gets a new id and a random talent from the tribe's BornItem range.
            foreach (Conf.FigureItem pItem in conf.FigureItems.Values)
            {
                if (0 != pItem.build)
                {
                    AddFigure(pItem);
                }
            }
        }

        //初始化
        public override void Init(System.Collections.Hashtable table)
        {
            Reset();

            // A null table or one without "figures" starts a new roster instead.
            if (null == table || !table.ContainsKey("figures"))
            {
                Init();
                return;
            }

            FigureData tmp_data;
            System.Collections.ArrayList info_list = table["figures"] as System.Collections.ArrayList;
            foreach (object table_tmp in info_list)
            {
                tmp_data = new FigureData();
                tmp_data.Init(table_tmp as System.Collections.Hashtable);
                // Saved ids are kept as keys and their names re-registered; loaded people do not
                // pass through AddFigure, so no allocation is opened during loading.
                _figure_dict[tmp_data.ID] = tmp_data;
                _name_set.Add(tmp_data.Name);
            }

            if (table.ContainsKey("points"))
                Base.HashCodeTool.Decode(table["points"] as System.Collections.Hashtable, _point_dict);

            // The id counter is restored last so that the next AddFigure continues from the saved
            // value.
            _figure_index = !table.ContainsKey("index") ? _figure_index : int.Parse(table["index"].ToString());
        }

        //打包
        public override System.Collections.Hashtable Pack()
        {
            // Saves every person's record, the id counter and the accumulated points; allocation
            // state is not part of this table.
            System.Collections.ArrayList info_list = new System.Collections.ArrayList();
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            foreach (FigureData tmp_data in _figure_dict.Values)
            {
                info_list.Add(tmp_data.Pack());
            }
            table["figures"] = info_list;
            table["index"] = _figure_index;
            table["points"] = Base.HashCodeTool.Encode(_point_dict);

            return table;
        }
    }
}
