/*
 * Tracks a tribe's population as cohorts keyed by birth year. A cohort's age is the current year
 * minus its birth, and age ranges match inclusively at both ends. Counting, random removal and
 * full removal all walk the cohort dictionary this way, and both removals end with a single call
 * to the tribe's DoCountChange. The class also keeps yearly born and death counters that
 * YearHandle zeroes, a death limit that CalcLimit derives from the total, and per-field point
 * totals that UpdPoint and Dayhandle add to. Pack stores the cohorts, the points and the two
 * counters but not the death limit.
 */
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Base;
using TribeMaster.Conf;

namespace TribeMaster.Data
{
    public class MemberInfo : CommonInfo
    {
        private int _born_count;
        private int _death_count;
        private int _death_limit;
        private Dictionary<int, float> _point_dict;
        private Dictionary<int, MemberData> _member_dict;

        public MemberInfo(TribeInfo tribe) : base (tribe)
        {
            _born_count = 0;
            _death_count = 0;
            _death_limit = 0;
            _point_dict = new Dictionary<int, float>();
            _member_dict = new Dictionary<int, MemberData>();
        }

        public int BornCount
        {
            get { return _born_count; }
            set { _born_count = value; }
        }

        /// <summary>
        /// Starts from effect 11 truncated to int and adds the females of every cohort whose age
        /// lies in the range of SectionAges[2]. It then adds effect 10011 as a percentage,
        /// truncated. For example, effect 11 = 2 with 18 such females gives 20; effect 10011 = 15
        /// adds (int)(20 * 0.15) = 3, for 23.
        /// </summary>
        public int BornLimit
        {
            get {
                int age = 0;
                int limit = (int)_tribe_info.GetEffect(11);
                int year = _tribe_info.TimeManager.CurrentYear;
                SectionAge conf = ConfManager.Instance.SectionAges[2];
                foreach (var data in _member_dict.Values) {
                    age = year - data.Birth;
                    if (conf.down_limit <= age && conf.up_limit >= age) {
                        limit += data.FemaleCount;
                    }
                }
                limit += (int)(limit * (_tribe_info.GetEffect(10011) / 100.0f));
                return limit;
            }
        }

        public int DeathCount
        {
            get { return _death_count; }
            set { _death_count = value; }
        }

        public int DeathLimit
        {
            get { return _death_limit; }
        }

        public int TotalCount
        {
            get {
                int total = 0;
                foreach (var data in _member_dict.Values) {
                    total += data.TotalCount;
                }
                return total;
            }
        }

        public int GetCount(SectionAge conf)
        {
            return GetCount(conf.down_limit, conf.up_limit);
        }

        public int GetCount(int down_age, int up_age)
        {
            int age = 0;
            int total = 0;
            int year = _tribe_info.TimeManager.CurrentYear;
            foreach (var data in _member_dict.Values) {
                age = year - data.Birth;
                if (down_age <= age && up_age >= age) {
                    total += data.TotalCount;
                }
            }
            return total;
        }

        /// <summary>
        /// male and female are added to, not reset, so callers must pass them in at 0 to get this
        /// range alone.
        /// </summary>
        public int GetCount(SectionAge conf, ref int male, ref int female)
        {
            int age = 0;
            int total = 0;
            int year = _tribe_info.TimeManager.CurrentYear;
            foreach (var data in _member_dict.Values) {
                age = year - data.Birth;
                if (conf.down_limit <= age && conf.up_limit >= age) {
                    total += data.TotalCount;
                    male += data.MaleCount;
                    female += data.FemaleCount;
                }
            }
            return total;
        }

        public MemberData GetMember(int birth)
        {
            if (!_member_dict.ContainsKey(birth))
                return null;
            return _member_dict[birth];
        }

        //更新成员数量，负数为减少（成功返回true，失败返回false）
        public bool UpdMember(int birth, int male_count, int female_count)
        {
            if (_member_dict.ContainsKey(birth)) {
                return _member_dict[birth].UpdCount(male_count, female_count);
            }
            if (male_count < 0 || female_count < 0)
                return false;
            MemberData data = new MemberData(birth, male_count, female_count);
            _member_dict[birth] = data;
            return true;
        }

        //随机减少（根据年龄段进行减少指定数量）
        public void RandReduce(SectionAge conf, int count)
        {
            RandReduce(conf.down_limit, conf.up_limit, count);
        }

        /// <summary>
        /// Only cohorts in range that still have members are candidates. Each removal picks one
        /// candidate at random and prefers the sex held in male. The preference flips only when
        /// that sex was actually taken, so a cohort lacking it gives up the other sex and the
        /// preference stays. For example, count 3 on one cohort of 1 male and 2 females removes a
        /// male, then a female; a male is wanted next but none remain, so a female goes and the
        /// cohort empties. Emptied cohorts leave the list, and the loop stops early when none
        /// remain.
        /// </summary>
        public void RandReduce(int down_age, int up_age, int count)
        {
            int age = 0;
            int index = 0;
            int year = _tribe_info.TimeManager.CurrentYear;
            List<MemberData> list = new List<MemberData>();
            foreach (MemberData data in _member_dict.Values) {
                age = year - data.Birth;
                if (down_age <= age && up_age >= age && data.TotalCount > 0) {
                    list.Add(data);
                }
            }
            bool male = true;
            MemberData member = null;
            ConfManager ConfMgr = ConfManager.Instance;
            for (int i = 0; i < count; i++) {
                if (list.Count > 0) {
                    index = ConfMgr.Random(0, list.Count);
                    member = list[index];
                    if (male) {
                        if (member.MaleCount == 0) {
                            member.UpdCount(0, -1);
                        } else {
                            member.UpdCount(-1, 0);
                            male = !male;
                        }
                    } else {
                        if (member.FemaleCount == 0) {
                            member.UpdCount(-1, 0);
                        } else {
                            member.UpdCount(0, -1);
                            male = !male;
                        }
                    }
                    if (member.TotalCount == 0) {
                        list.RemoveAt(index);
                    }
                } else {
                    break;
                }
            }
            // DoCountChange runs once after all removals, even when count is 0 or nothing was
            // removed.
            _tribe_info.DoCountChange();
        }

        //全部减少（根据年龄段减少）
        public void AllRemove(SectionAge conf)
        {
            AllRemove(conf.down_limit, conf.up_limit);
        }

        /// <summary>
        /// Cohorts are zeroed but stay in the dictionary, so later counts still visit them with 0
        /// members.
        /// </summary>
        public void AllRemove(int down_age, int up_age)
        {
            int age = 0;
            int year = _tribe_info.TimeManager.CurrentYear;
            foreach (MemberData data in _member_dict.Values) {
                age = year - data.Birth;
                if (down_age <= age && up_age >= age && data.TotalCount > 0) {
                    data.UpdCount(-data.MaleCount, -data.FemaleCount);
                }
            }
            _tribe_info.DoCountChange();
        }

        /// <summary>
        /// The multiplication comes before the integer division, so 250 members at rate 3 give 750
        /// / 100 = 7.
        /// </summary>
        public void CalcLimit()
        {
            int rate = ConfManager.Instance.GlobalInfos["DeathRate"];
            _death_limit = TotalCount * rate / 100;
        }

        //获取总点数
        public float GetPoint(int field)
        {
            if (_point_dict.ContainsKey(field))
                return _point_dict[field];
            return 0;
        }

        //更新领域点数
        public void UpdPoint(int field, float point)
        {
            if (_point_dict.ContainsKey(field)) {
                _point_dict[field] += point;
            } else {
                _point_dict[field] = point;
            }
        }

        /// <summary>
        /// Each call adds break_point for the tribe's current wisdom level, times the tribe's
        /// direct add for that field, and only for fields whose work is 0. A field with no entry
        /// yet starts at that amount.
        /// </summary>
        protected override void Dayhandle()
        {
            //统计每日减少的领域点
            ConfManager ConfMgr = ConfManager.Instance;
            float break_point = ConfMgr.GetTribeWisdom(_tribe_info.Wisdom.Intv).break_point;
            foreach (FieldItem conf in ConfMgr.FieldItems.Values) {
                if (conf.work != 0) continue;   //只属于工作对应的领域
                if (_point_dict.ContainsKey(conf.id)) {
                    _point_dict[conf.id] += break_point * _tribe_info.GetDirectAdd(conf.id);
                } else {
                    _point_dict[conf.id] = break_point * _tribe_info.GetDirectAdd(conf.id);
                }
            }
        }
        
        protected override void YearHandle()
        {
            _born_count = 0;
            _death_count = 0;
        }

        private void Reset()
        {
            _born_count = 0;
            _death_count = 0;
            _death_limit = 0;
            _point_dict.Clear();
            _member_dict.Clear();
        }

        public override void Init()
        {
            Reset();
        }

        /// <summary>
        /// A table without "members" leaves everything reset. Cohorts are keyed by their loaded
        /// birth, so a later entry with the same birth replaces an earlier one. The death limit is
        /// not restored and stays 0 until CalcLimit runs.
        /// </summary>
        public override void Init(Hashtable table)
        {
            Reset();
            if (table == null || !table.ContainsKey("members"))
            {
                Init();
                return;
            }
            MemberData member_data = null;
            ArrayList list = table["members"] as ArrayList;
            foreach (object item in list) {
                member_data = new MemberData();
                member_data.Init(item as Hashtable);
                _member_dict[member_data.Birth] = member_data;
            }
            HashCodeTool.Decode(table["points"] as Hashtable, _point_dict);
            // The year's born and death counters go on where a save made mid-year left them.
            _born_count = !table.ContainsKey("born") ? _born_count : int.Parse(table["born"].ToString());
            _death_count = !table.ContainsKey("death") ? _death_count : int.Parse(table["death"].ToString());
        }

        public override Hashtable Pack()
        {
            ArrayList list = new ArrayList();
            Hashtable table = new Hashtable();
            foreach (MemberData data in _member_dict.Values) {
                list.Add(data.Pack());
            }
            table["members"] = list;
            table["points"] = HashCodeTool.Encode(_point_dict);
            table["born"] = _born_count;
            table["death"] = _death_count;
            return table;
        }
    }
}
