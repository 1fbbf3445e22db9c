/*
 * Holds seven independent sets of ids and one counter per popup name. Each set is queried and
 * extended through an Exist/Add pair, and the counters through AddPopup and GetPopup. Because the
 * collections are sets, adding an id that is already present has no effect, and the oddity set is
 * the only one with its own clearing method. Pack writes every collection under a plural key, and
 * Init(table) reads each key back independently of the others.
 */
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Base;
using TribeMaster.Conf;

namespace TribeMaster.Data
{
    //记录管理（记录族群的某些记录，从而避免重复，以及存储后进行恢复）
    public class RecordInfo : CommonInfo
    {
        private HashSet<int> _oddity_set;
        private HashSet<int> _behit_set;
        private HashSet<int> _animal_set;
        private HashSet<int> _vgtable_set;
        private HashSet<int> _customt_set;
        private HashSet<int> _customf_set;
        private HashSet<int> _customc_set;
        /// <summary>
        /// Unlike the sets, this field is public, and PopupDict returns the same dictionary, so
        /// popup counts can also change without going through AddPopup.
        /// </summary>
        public Dictionary<string, int> _popup_dict;

        public RecordInfo(TribeInfo tribe) : base (tribe)
        {
            _oddity_set = new HashSet<int>();
            _behit_set = new HashSet<int>();
            _animal_set = new HashSet<int>();
            _vgtable_set = new HashSet<int>();
            _customt_set = new HashSet<int>();
            _customf_set = new HashSet<int>();
            _customc_set = new HashSet<int>();
            _popup_dict = new Dictionary<string, int>();
        }

        /// <summary>
        /// The properties return the live collections, so changes made through them alter this
        /// record and appear in the next Pack.
        /// </summary>
        public HashSet<int> OdditySet
        {
            get { return _oddity_set; }
        }

        public HashSet<int> BehitSet
        {
            get { return _behit_set; }
        }

        public HashSet<int> AnimalSet
        {
            get { return _animal_set; }
        }

        public HashSet<int> VgtableSet
        {
            get { return _vgtable_set; }
        }

        public HashSet<int> CustomtSet
        {
            get { return _customt_set; }
        }

        public HashSet<int> CustomfSet
        {
            get { return _customf_set; }
        }

        public HashSet<int> CustomcSet
        {
            get { return _customc_set; }
        }

        public Dictionary<string, int> PopupDict
        {
            get { return _popup_dict; }
        }
        
        //存在异象
        public bool ExistOddity(int id)
        {
            return _oddity_set.Contains(id);
        }
        //添加异象
        public void AddOddity(int id)
        {
            _oddity_set.Add(id);
        }
        //重置异象 
        public void ResetOddity()
        {
            _oddity_set.Clear();
        }

        //存在走兽
        public bool ExistBehit(int id)
        {
            return _behit_set.Contains(id);
        }
        //添加走兽
        public void AddBehit(int id)
        {
            _behit_set.Add(id);
        }

        //存在飞禽
        public bool ExistAnimal(int id)
        {
            return _animal_set.Contains(id);
        }
        //添加飞禽
        public void AddAnimal(int id)
        {
            _animal_set.Add(id);
        }

        //存在蔬菜
        public bool ExistVgtable(int id)
        {
            return _vgtable_set.Contains(id);
        }
        //添加蔬菜
        public void AddVgtable(int id)
        {
            _vgtable_set.Add(id);
        }

        //存在独特
        public bool ExistCustomt(int id)
        {
            return _customt_set.Contains(id);
        }
        //添加独特
        public void AddCustomt(int id)
        {
            _customt_set.Add(id);
        }

        //存在专属
        public bool ExistCustomf(int id)
        {
            return _customf_set.Contains(id);
        }
        //添加专属
        public void AddCustomf(int id)
        {
            _customf_set.Add(id);
        }

        //存在定制
        public bool ExistCustomc(int id)
        {
            return _customc_set.Contains(id);
        }
        //添加定制
        public void AddCustomc(int id)
        {
            _customc_set.Add(id);
        }

        //事件记录
        public void AddPopup(string popup, int count = 1)
        {
            if (_popup_dict.ContainsKey(popup)) {
                _popup_dict[popup] += count;
            } else {
                _popup_dict[popup] = count;
            }
        }
        //事件获取
        public int GetPopup(string popup)
        {
            if (_popup_dict.ContainsKey(popup)) {
                return _popup_dict[popup];
            }
            return 0;
        }

        private void Reset()
        {
            _oddity_set.Clear();
            _behit_set.Clear();
            _animal_set.Clear();
            _vgtable_set.Clear();
            _customt_set.Clear();
            _customf_set.Clear();
            _customc_set.Clear();
            _popup_dict.Clear();
        }

        public override void Init()
        {
            Reset();
        }

        /// <summary>
        /// Reset empties everything first, so any key missing from the table leaves its collection
        /// empty while the keys that are present still load.
        /// </summary>
        public override void Init(Hashtable table)
        {
            Reset();
            if (table == null) {
                Init();
                return;
            }
            if (table.ContainsKey("odditys")) {
                HashCodeTool.Decode(table["odditys"] as ArrayList, _oddity_set);
            }
            if (table.ContainsKey("behits")) {
                HashCodeTool.Decode(table["behits"] as ArrayList, _behit_set);
            }
            if (table.ContainsKey("animals")) {
                HashCodeTool.Decode(table["animals"] as ArrayList, _animal_set);
            }
            if (table.ContainsKey("vgtables")) {
                HashCodeTool.Decode(table["vgtables"] as ArrayList, _vgtable_set);
            }
            if (table.ContainsKey("customts")) {
                HashCodeTool.Decode(table["customts"] as ArrayList, _customt_set);
            }
            if (table.ContainsKey("customfs")) {
                HashCodeTool.Decode(table["customfs"] as ArrayList, _customf_set);
            }
            if (table.ContainsKey("customcs")) {
                HashCodeTool.Decode(table["customcs"] as ArrayList, _customc_set);
            }
            if (table.ContainsKey("popups")) {
                HashCodeTool.Decode(table["popups"] as Hashtable, _popup_dict);
            }
        }

        /// <summary>
        /// Every collection is written even when empty, so a later Init(table) finds all eight
        /// keys.
        /// </summary>
        public override Hashtable Pack()
        {
            return new Hashtable
            {
                {"odditys", HashCodeTool.Encode(_oddity_set)},
                {"behits", HashCodeTool.Encode(_behit_set)},
                {"animals", HashCodeTool.Encode(_animal_set)},
                {"vgtables", HashCodeTool.Encode(_vgtable_set)},
                {"customts", HashCodeTool.Encode(_customt_set)},
                {"customfs", HashCodeTool.Encode(_customf_set)},
                {"customcs", HashCodeTool.Encode(_customc_set)},
                {"popups", HashCodeTool.Encode(_popup_dict)}
            };
        }
    }
}
