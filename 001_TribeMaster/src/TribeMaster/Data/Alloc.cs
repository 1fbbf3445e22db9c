/*
 * Tracks how a tribe's workers are spread across fields and turns that work into new figures.
 * AllocData holds one field's entry: field id, open flag, worker count, accumulated point and
 * notify count, and it round-trips through Init(Hashtable) and Pack. AllocInfo keeps these entries
 * in a dictionary keyed by field id. The dictionary is built either from every configured field
 * with nonzero work or from a saved "allocs" list. Each day Dayhandle adds points to every field,
 * and when a field's points reach the figure cost it creates a figure, raises OnFigureBreak and
 * subtracts the cost. ResetAlloc rescales all counts to the current adult count.
 */
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Conf;

namespace TribeMaster.Data
{
    /// <summary>
    /// 分配数据
    /// </summary>
    public class AllocData : BasicInfo
    {
        /// <summary>
        /// 分配领域
        /// </summary>
        private int _field;
        /// <summary>
        /// 是否开放
        /// </summary>
        private int _open;
        /// <summary>
        /// 分配人数
        /// </summary>
        private int _count;
        /// <summary>
        /// 突破点数
        /// </summary>
        private float _point;
        /// <summary>
        /// 提示次数
        /// </summary>
        private int _notify;

        /// <summary>
        /// Every field starts at zero; AllocInfo uses this constructor before loading saved values
        /// into it.
        /// </summary>
        public AllocData()
        {
            _field = 0;
            _open = 0;
            _count = 0;
            _point = 0;
            _notify = 0;
        }

        /// <summary>
        /// A new entry starts with no workers, no points and no notifications.
        /// </summary>
        public AllocData(int field, int open)
        {
            _field = field;
            _open = open;
            _count = 0;
            _point = 0;
            _notify = 0;
        }

        public int Field { get { return _field; } }
        public int Open { get { return _open; } set { _open = value; } }
        public int Count { get { return _count; } set { _count = value; } }
        public float Point { get { return _point; } set { _point = value; } }
        public int Notify { get { return _notify; } set { _notify = value; } }

        /// <summary>
        /// 重设方法
        /// </summary>
        public void Reset()
        {
        }
        /// <summary>
        /// Reset has no body, so both Init overloads keep the current values before reading
        /// anything.
        /// </summary>
        public override void Init()
        {
            Reset();
        }
        public override void Init(Hashtable table)
        {
            Reset();
            if (table == null)
            {
                return;
            }
            // Each key falls back to the current value, so on a new AllocData the table
            // {"field":3,"count":5} gives field 3, count 5 and zeros elsewhere.
            _field = !table.ContainsKey("field") ? _field : int.Parse(table["field"].ToString());
            _open = !table.ContainsKey("open") ? _open : int.Parse(table["open"].ToString());
            _count = !table.ContainsKey("count")? _count : int.Parse(table["count"].ToString());
            _point = !table.ContainsKey("point") ? _point : float.Parse(table["point"].ToString());
            _notify = !table.ContainsKey("notify") ? _notify : int.Parse(table["notify"].ToString());
        }
        /// <summary>
        /// Keys match those read by Init(Hashtable), so Pack followed by Init restores the same
        /// values.
        /// </summary>
        public override Hashtable Pack()
        {
            return new Hashtable()
            {
                {"field", _field},
                {"open", _open},
                {"count", _count},
                {"point", _point},
                {"notify", _notify},
            };
        }
    }

    /// <summary>
    /// 分配信息
    /// </summary>
    public class AllocInfo : CommonInfo
    {
        /// <summary>
        /// 玩家分配情况
        /// </summary>
        private Dictionary<int, AllocData> _alloc_dict;

        /// <summary>
        /// 人物突破事件
        /// </summary>
        public NotifyEvent<int> OnFigureBreak;

        public AllocInfo(TribeInfo tribe) : base(tribe)
        {
            _alloc_dict = new Dictionary<int, AllocData>();
        }

        public Dictionary<int, AllocData> AllocDict { get { return _alloc_dict; } }
        /// <summary>
        /// Recomputed on every read by adding up Count over all fields.
        /// </summary>
        public int TotalCount
        {
            get
            {
                int total = 0;
                foreach (AllocData data in _alloc_dict.Values)
                {
                    total += data.Count;
                }
                return total;
            }
        }

        /// <summary>
        /// 重置分配
        /// </summary>
        public void ResetAlloc()
        {
            // Each count becomes its share of adult_count, capped at the field's worker limit; for
            // counts 2 and 6 with 12 adults, 2/8*12 = 3 and 6/8*12 = 9, while with 5 adults the
            // truncating cast gives 1 and 3, leaving one adult unassigned.
            float total = 0;
            int sum = 0;
            int wlimit = 0;
            int temp = 0;
            int adult_count = _tribe_info.GetCount(ConfManager.Instance.SectionAges[2]);
            foreach (AllocData data in _alloc_dict.Values)
            {
                total += data.Count;
            }
            // With no workers assigned there are no shares to keep, so every count stays as it is.
            if (total == 0)
            {
                return;
            }
            foreach (AllocData data in _alloc_dict.Values)
            {
                temp = (int)(data.Count / total * adult_count);
                wlimit = _tribe_info.GetWlimit(data.Field);
                if (temp > wlimit)
                {
                    temp = wlimit;
                }
                // Fields reached after the remaining adults run out are clamped to what is left,
                // so the total never exceeds adult_count; which field gets clamped follows
                // dictionary enumeration order.
                if (adult_count - sum < temp)
                {
                    data.Count = adult_count - sum;
                    sum = adult_count;
                }
                else
                {
                    data.Count = temp;
                    sum += temp;
                }
            }
        }

        /// <summary>
        /// 获取分配
        /// </summary>
        public AllocData GetAlloc(int id)
        {
            // An unknown field id returns null instead of throwing.
            if (!_alloc_dict.ContainsKey(id))
            {
                return null;
            }
            return _alloc_dict[id];
        }

        /// <summary>
        /// 添加分配
        /// </summary>
        protected AllocData AddAlloc(FieldItem conf)
        {
            // Any existing entry with the same field id is replaced.
            AllocData data = new AllocData(conf.id, conf.open);
            _alloc_dict[data.Field] = data;
            return data;
        }

        protected override void Dayhandle()
        {
            // 突破领域
            FieldItem item;
            FigureData figure;
            float point;
            int expend, workers, break_key;
            ConfManager manager = ConfManager.Instance;
            // Adds 1 to the wisdom band's grow_ratio, so a configured 0.2 becomes a 1.2
            // multiplier.
            float grow_ratio = 1.0f + manager.GetTribeWisdom(_tribe_info.Wisdom.Intv).grow_ratio;
            foreach (AllocData data in _alloc_dict.Values)
            {
                // Every allocated field id must exist in FieldItems, because the indexer throws
                // otherwise.
                item = manager.FieldItems[data.Field];
                break_key = data.Field + EffectConst.FieldToFigure;
                workers = data.Count > item.awake_limit ? item.awake_limit : data.Count;
                // With workers capped at awake_limit, an effect of 50, a multiplier of 1.2 and 4
                // workers give 50*1.2*4/100 = 2.4 points, which GetDirectAdd then scales.
                point = item.GetEffect(break_key) * grow_ratio * workers / 100.0f;
                data.Point += point * _tribe_info.GetDirectAdd(item.id);
                expend = _tribe_info.GetFigureExpend(item);
                // At most one figure is made per field per day, even if the points cover the cost
                // several times; if CreateFigure returns null, the points stay and are tried again
                // the next day.
                if (data.Point >= expend)
                {
                    figure = _tribe_info.CreateFigure(data.Field);
                    if (figure != null)
                    {
                        this.DoNotifyEvent<int>(OnFigureBreak, figure.ID);
                        data.Point -= expend;
                    }
                }
            }
        }

        /// <summary>
        /// 重设方法
        /// </summary>
        private void Reset()
        {
            _alloc_dict.Clear();
        }
        public override void Init()
        {
            Reset();
            // 添加初始分配
            foreach (FieldItem item in ConfManager.Instance.FieldItems.Values)
            {
                // Fields whose work value is 0 get no allocation.
                if (item.work == 0)
                {
                    continue;
                }
                AddAlloc(item);
            }
        }
        public override void Init(Hashtable table)
        {
            Reset();
            // Without saved allocs, the allocations are built from configuration instead.
            if (table == null || !table.ContainsKey("allocs"))
            {
                Init();
                return;
            }
            AllocData data;
            ArrayList temp = table["allocs"] as ArrayList;
            // Only saved entries are restored, without consulting FieldItems, and a repeated field
            // id keeps the last entry read.
            foreach (object item in temp)
            {
                data = new AllocData();
                data.Init(item as Hashtable);
                _alloc_dict[data.Field] = data;
            }
        }
        public override Hashtable Pack()
        {
            ArrayList alloc_temp = new ArrayList();
            Hashtable result = new Hashtable();
            foreach (AllocData data in _alloc_dict.Values)
            {
                alloc_temp.Add(data.Pack());
            }
            // The list is stored under allocs, the key Init(Hashtable) looks for.
            result["allocs"] = alloc_temp;
            return result;
        }
    }
}
