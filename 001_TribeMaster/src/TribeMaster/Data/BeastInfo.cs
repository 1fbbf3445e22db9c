/*
 * Tracks one tribe's monster encounters. Three id sets record which monster events have happened,
 * which monsters died and which were driven off, and a single slot holds the monster now staying
 * with the tribe and its remaining days. AddCome fills the slot and has the tribe recompute power
 * and food; the daily tick counts the stay down, raises OnBeastLeave, clears the slot and
 * recomputes again. Deaths and expulsions trigger the tribe's impact recalculation, and GetImpact
 * sums the configured impact of each recorded monster's kind. Only the three sets are packed and
 * loaded; the visiting monster and its days are not part of the saved table.
 */
using System.Collections.Generic;

namespace TribeMaster.Data
{
    public class BeastInfo : CommonInfo
    {
        /// <summary>
        /// Id of the monster now staying, or -1 when there is none; Dayhandle only counts down
        /// while it is above 0.
        /// </summary>
        private int _come_beast;
        /// <summary>
        /// Days left for the current monster, -1 when none is present.
        /// </summary>
        private int _stay_days;
        private HashSet<int> _occur_set;
        private HashSet<int> _death_set;
        private HashSet<int> _expel_set;
        public BeastInfo(TribeInfo tribe) : base(tribe)
        {
            _stay_days = -1;
            _come_beast = -1;
            _occur_set = new HashSet<int>();
            _death_set = new HashSet<int>();
            _expel_set = new HashSet<int>();
        }

        //怪兽离开事件
        public NotifyEvent<int> OnBeastLeave;

        //获取已发生的怪兽事件
        public HashSet<int> OccurSet { get { return _occur_set; } }

        //获取死亡的怪兽事件
        public HashSet<int> DeathSet { get { return _death_set; } }

        //获取驱逐的怪兽事件
        public HashSet<int> ExpelSet { get { return _expel_set; } }

        //是否已发生怪兽事件
        public bool IsOccur(int id) 
        {
            return _occur_set.Contains(id);
        }

        //是否死亡怪兽事件
        public bool IsDeath(int id)
        {
            return _death_set.Contains(id);
        }

        //是否驱逐怪兽事件
        public bool IsExpel(int id)
        {
            return _expel_set.Contains(id);
        }

        //添加怪兽发生记录
        public void AddOccur(int id) 
        {
            _occur_set.Add(id);
        }
        //添加死亡记录
        public void AddDeath(int id) 
        {
            // The set ignores duplicates, so recording the same id twice adds its impact only
            // once, but CalcImpact still runs on every call.
            _death_set.Add(id);
            _tribe_info.CalcImpact();
        }
        //添加驱逐记录
        public void AddExpel(int id) 
        {
            _expel_set.Add(id);
            _tribe_info.CalcImpact();
        }

        //添加袭扰部落事件
        public void AddCome(int id, int days)
        {
            // Replaces any monster already present instead of queueing it; power and food are then
            // recalculated with the new one in place.
            _come_beast = id;
            _stay_days = days;
            //计算战力
            _tribe_info.CalcPower();
            _tribe_info.DoFoodChange();
        }
        //获取怪兽效果
        public float GetEffect(int key)
        {
            var conf = Conf.ConfManager.Instance;
            // With no BeastItem1s entry for the current id, such as the -1 left between visits
            // unless that id is configured, the effect is 0.
            if (!conf.BeastItem1s.ContainsKey(_come_beast))
            {
                return 0;
            }

            return conf.BeastItem1s[_come_beast].GetEffect(key);
        }

        public int GetImpact()
        {
            int result = 0;
            Conf.ConfManager conf = Conf.ConfManager.Instance;
            foreach(int pId in _death_set)
            {
                // Each dead monster adds its kind's die_impact and each expelled one its
                // out_impact, e.g. two deaths of a kind with die_impact 3 and one expulsion with
                // out_impact 5 give 3+3+5 = 11. Every recorded id needs a BeastItem1s entry, and
                // its kind needs a BeastKinds entry.
                result += conf.BeastKinds[conf.BeastItem1s[pId].kind].die_impact;
            }

            foreach (int pId in _expel_set)
            {
                result += conf.BeastKinds[conf.BeastItem1s[pId].kind].out_impact;
            }

            return result;
        }

        protected override void Dayhandle()
        {
            //若存在怪兽，则计算日期
            if (_come_beast > 0)
            {
                // One step per day: after AddCome(id, 3) the monster leaves on the third day tick,
                // and a days value of 0 or less still lasts until the next tick.
                _stay_days--;
                if (_stay_days <= 0)
                {
                    // 通知事件怪兽结束
                    DoNotifyEvent(OnBeastLeave, _come_beast);

                    
                    // The event is raised before the slot is cleared, so at that moment GetEffect
                    // still reports the leaving monster.
                    _stay_days= -1;
                    _come_beast= -1;
                    //计算战力
                    _tribe_info.CalcPower();
                    _tribe_info.DoFoodChange();
                }
            }
        }

        private void Reset()
        {
            _stay_days = -1;
            _come_beast = -1;

            _occur_set.Clear();
            _death_set.Clear();
            _expel_set.Clear();
        }

        public override void Init()
        {
            Reset();
        }

        public override void Init(System.Collections.Hashtable table)
        {
            // Reset runs first so only what the table supplies survives; a null table falls back
            // to the empty state.
            Reset();

            if (null == table)
            {
                Init();
                return;
            }

            // A missing key leaves that set empty.
            if (table.ContainsKey("occurs")) Base.HashCodeTool.Decode(table["occurs"] as System.Collections.ArrayList, _occur_set);
            if (table.ContainsKey("deaths")) Base.HashCodeTool.Decode(table["deaths"] as System.Collections.ArrayList, _death_set);
            if (table.ContainsKey("expels")) Base.HashCodeTool.Decode(table["expels"] as System.Collections.ArrayList, _expel_set);
        }

        public override System.Collections.Hashtable Pack()
        {
            return new System.Collections.Hashtable()
            {
                { "occurs", Base.HashCodeTool.Encode(_occur_set) },
                { "deaths", Base.HashCodeTool.Encode(_death_set) },
                { "expels", Base.HashCodeTool.Encode(_expel_set) }
            };
        }
    }
}
