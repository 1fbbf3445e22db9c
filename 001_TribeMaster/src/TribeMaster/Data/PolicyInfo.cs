/*
 * Keeps the chosen option for each policy id and sums the configured effect of every chosen option
 * from ConfManager.PolicyOpts. Load fills in the configured default for any policy in PolicyItem1s
 * that has no choice yet, so both a fresh start and a loaded save end up with every configured
 * policy present. SetPolicy calls the tribe's DoFoodChange after each change.
 */
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Base;
using TribeMaster.Conf;

namespace TribeMaster.Data
{
    public class PolicyInfo : CommonInfo
    {
        //id，choose
        private Dictionary<int, int> _policy_dict;

        public PolicyInfo(TribeInfo tribe) : base(tribe)
        {
            _policy_dict = new Dictionary<int, int>();
        }

        public Dictionary<int, int> PolicyDict
        {
            get { return _policy_dict; }
        }

        public int GetPolicy(int id)
        {
            if (!_policy_dict.ContainsKey(id)) return 0;
            return _policy_dict[id];
        }

        public void SetPolicy(int id, int opt)
        {
            _policy_dict[id] = opt;
            _tribe_info.DoFoodChange();
        }

        /// <summary>
        /// Every stored pair must exist in PolicyOpts[id][option], including values set through
        /// SetPolicy, because the lookup indexes both levels directly.
        /// </summary>
        public float GetEffect(int key)
        {
            float value = 0;
            PolicyOpt conf;
            foreach (var item in _policy_dict) {
                conf = ConfManager.Instance.PolicyOpts[item.Key][item.Value];
                value += conf.GetEffect(key);
            }
            return value;
        }

        private void Load()
        {
            foreach (var conf in ConfManager.Instance.PolicyItem1s.Values) {
                if (!_policy_dict.ContainsKey(conf.id)) {
                    _policy_dict[conf.id] = conf.default_opt;
                }
            }
        }

        private void Reset()
        {
            _policy_dict.Clear();
        }
        
        public override void Init()
        {
            Reset();
            Load();
        }

        /// <summary>
        /// Saved choices are decoded first, so Load only adds defaults for policies absent from the
        /// save and never overwrites a stored choice.
        /// </summary>
        public override void Init(Hashtable table)
        {
            Reset();
            if (table == null || !table.ContainsKey("policys")) {
                Init();
                return;
            }
            HashCodeTool.Decode(table["policys"] as Hashtable, _policy_dict);
            Load();
        }

        public override Hashtable Pack()
        {
            return new Hashtable
            {
                {"policys", HashCodeTool.Encode(_policy_dict)}
            };
        }
    }
}
