/*
 * Picks and tracks at most one ordeal at a time for a tribe, using configured time windows:
 * warn_year through end_year while it is known, start_year through end_year while it is active.
 * CalcOrdeal rolls a new ordeal only in Culture mode and never repeats a kind recorded in
 * _kind_set. CalcOccur runs from YearHandle and after loading; it fires the start and end events
 * on their exact years, or rolls again when the stored ordeal is missing or outside its window.
 * While active, the ordeal feeds a death rate and field/key effects, some of which depend on the
 * tribe's techs. Impact added through AddImpact accumulates separately and only Reset clears it.
 */
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Base;
using TribeMaster.Conf;

namespace TribeMaster.Data
{
    public class OrdealInfo : CommonInfo
    {
        /// <summary>
        /// -1 is the cleared value, and every lookup treats an id absent from OrdealItem2s as no
        /// ordeal.
        /// </summary>
        private int _ordeal_id;
        private int _add_impact;
        private HashSet<int> _kind_set;

        public NotifyEvent<int> OnOrdealWarn;
        public NotifyEvent<int> OnOrdealStart;
        public NotifyEvent<int> OnOrdealEnd;

        public OrdealInfo(TribeInfo tribe) : base(tribe)
        {
            _ordeal_id = -1;
            _add_impact = 0;
            _kind_set = new HashSet<int>();
        }

        //预警中的灾难
        public OrdealItem GetWarnOrdeal()
        {
            ConfManager conf = ConfManager.Instance;
            if(!conf.OrdealItem2s.ContainsKey(_ordeal_id)) return null;
            int year = _tribe_info.TimeManager.CurrentYear;
            OrdealItem ordeal = conf.OrdealItem2s[_ordeal_id];
            OrdealTime time = conf.OrdealTimes[ordeal.index];
            if (time.warn_year > year || time.end_year < year) {
                return null;
            }
            return ordeal;
        }
        
        //发生中的灾难
        public OrdealItem GetStartOrdeal()
        {
            ConfManager conf = ConfManager.Instance;
            if(!conf.OrdealItem2s.ContainsKey(_ordeal_id)) return null;
            int year = _tribe_info.TimeManager.CurrentYear;
            OrdealItem ordeal = conf.OrdealItem2s[_ordeal_id];
            OrdealTime time = conf.OrdealTimes[ordeal.index];
            if (time.start_year > year || time.end_year < year) {
                return null;
            }
            return ordeal;
        }

        //获取灾难死亡率
        public int GetDeathRate()
        {
            OrdealItem ordeal = GetStartOrdeal();
            if (ordeal == null) return 0;
            int death_rate = ordeal.death_rate;
            ConfManager conf = ConfManager.Instance;
            if (!conf.OrdealDeaths.ContainsKey(ordeal.id)) 
                return death_rate;

            TechInfo tech = _tribe_info.TechInfo;
            foreach (OrdealDeath item in conf.OrdealDeaths[ordeal.id]) {
                if (tech.IsExist(item.tech_id)) {
                    death_rate += item.death_rate;
                }
            }
            return death_rate;
        }

        public void AddImpact(int impact)
        {
            _add_impact += impact;
            _tribe_info.CalcImpact();
        }

        public int GetImpact()
        {
            return _add_impact;
        }

        /// <summary>
        /// Returns 0 outside the active window. Otherwise it sums the ordeal's OrdealEffects
        /// entries matching field and key, plus OrdealFoods entries that match and also require an
        /// owned tech.
        /// </summary>
        public float GetEffect(int field, int key)
        {
            float value = 0;
            OrdealItem ordeal = GetStartOrdeal();
            if (ordeal == null) return 0;

            ConfManager conf = ConfManager.Instance;
            if (conf.OrdealEffects.ContainsKey(ordeal.id)) {
                foreach (OrdealEffect item in conf.OrdealEffects[ordeal.id]) {
                    if (item.field == field && item.key == key) {
                        value += item.num;
                    }
                }
            }
            TechInfo tech = _tribe_info.TechInfo;
            if (conf.OrdealFoods.ContainsKey(ordeal.id)) {
                foreach (OrdealFood food in conf.OrdealFoods[ordeal.id]) {
                    if (tech.IsExist(food.tech_id) && food.field == field && food.key == key) {
                        value += food.num;
                    }
                }
            }
            return value;
        }

        protected override void YearHandle()
        {
            CalcOccur();
        }

        /// <summary>
        /// The id is cleared first, so every early return leaves no ordeal. The first OrdealTime,
        /// in the dictionary's enumeration order, whose warning window covers the year is used. If
        /// that window has already reached start_year the ordeal starts at once; otherwise only the
        /// warning fires.
        /// </summary>
        protected void CalcOrdeal()
        {
            _ordeal_id = -1;
            if (GameControl.Instance.GameMode != GameMode.Culture) return;

            OrdealTime time = null;
            ConfManager conf = ConfManager.Instance;
            int year = _tribe_info.TimeManager.CurrentYear;
            foreach (OrdealTime item in conf.OrdealTimes.Values) {
                if (item.warn_year <= year && item.end_year >= year) {
                    time = item;
                    break;
                }
            }
            //没有灾难
            if (time == null) return;
            if(!conf.OrdealItem1s.ContainsKey(time.index)) return;
            
            int index = 0;
            List<OrdealItem> list = new List<OrdealItem>();
            List<OrdealItem> items = conf.OrdealItem1s[time.index];
            foreach (OrdealItem item in items) {
                if (!_kind_set.Contains(item.kind)) {
                    list.Add(item);
                }
            }
            //没有不重复的灾难
            if (list.Count == 0) return;
            index = conf.Random(0, list.Count);
            OrdealItem ordeal = list[index];
            _ordeal_id = ordeal.id;
            _kind_set.Add(ordeal.kind);
            if (time.start_year <= year) {
                DoOrdealStart();
            } else {
                this.DoNotifyEvent<int>(OnOrdealWarn, _ordeal_id);
            }
        }

        /// <summary>
        /// When CalcOrdeal does the rolling this method returns straight away, so the start event
        /// is not raised twice in one call. If start_year equals end_year, both events fire, start
        /// first. Once end_year has passed, the next call finds the window closed and rolls anew.
        /// </summary>
        protected void CalcOccur()
        {
            ConfManager conf = ConfManager.Instance;
            if(!conf.OrdealItem2s.ContainsKey(_ordeal_id)) {
                CalcOrdeal();
                return;
            }
            int year = _tribe_info.TimeManager.CurrentYear;
            OrdealItem ordeal = conf.OrdealItem2s[_ordeal_id];
            OrdealTime time = conf.OrdealTimes[ordeal.index];
            //修正时间
            if (time.warn_year > year || time.end_year < year) {
                CalcOrdeal();
                return;
            }
            //开始触发
            if (time.start_year == year) {
                DoOrdealStart();
            }
            //结束触发
            if (time.end_year == year && ordeal.end_desc != string.Empty) {
                this.DoNotifyEvent<int>(OnOrdealEnd, _ordeal_id);
            }
        }

        protected void DoOrdealStart()
        {
            this.DoNotifyEvent<int>(OnOrdealStart, _ordeal_id);
            _tribe_info.DoFoodChange();
        }
        
        private void Reset()
        {
            _ordeal_id = -1;
            _add_impact = 0;
            _kind_set.Clear();
        }

        public override void Init()
        {
            Reset();
            CalcOrdeal();
        }

        public override void Init(Hashtable table)
        {
            Reset();
            if (table == null)
            {
                Init();
                return;
            }
            _ordeal_id = !table.ContainsKey("id") ? _ordeal_id : int.Parse(table["id"].ToString());
            _add_impact = !table.ContainsKey("impact") ? _add_impact : int.Parse(table["impact"].ToString());
            HashCodeTool.Decode(table["kinds"] as ArrayList, _kind_set);
            // Reconciles the loaded ordeal with the current year, which can raise events; for
            // example, a load in the start year raises OnOrdealStart.
            CalcOccur();
        }

        public override Hashtable Pack()
        {
            return new Hashtable
            {
                {"id", _ordeal_id},
                {"impact", _add_impact},
                {"kinds", HashCodeTool.Encode(_kind_set)}
            };
        }
    }
}
