/*
 * Records which goods a tribe owns and the running total of search spent on them, and turns that
 * set into tribe-wide numbers by summing each owned item's values from ConfManager.GoodsItem1s.
 * AddGoods is the only method here that grows the set; it then has the tribe reapply effects and
 * recompute power, impact and food. GetImpact and both GetEffect overloads re-sum over the whole
 * set on every call and skip ids absent from the configuration. Init and Pack carry the set and
 * the search total through a Hashtable under "goods" and "search".
 */
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Base;
using TribeMaster.Conf;

namespace TribeMaster.Data
{
    public class GoodsInfo : CommonInfo
    {
        private float _use_search;
        private HashSet<int> _goods_set;

        public GoodsInfo(TribeInfo tribe) : base(tribe)
        {
            _use_search = 0.0f;
            _goods_set = new HashSet<int>();
        }

        public float UseSearch
        {
            get {
                return _use_search;
            }
        }
        public HashSet<int> GoodsSet
        {
            get {
                return _goods_set;
            }
        }

        public bool IsExist(int id)
        {
            return _goods_set.Contains(id);
        }

        /// <summary>
        /// An id missing from GoodsItem1s is ignored before anything changes, so neither the search
        /// total nor the set moves. Otherwise the cost is added and the id stored before the
        /// effects and the power, impact and food recalculations run, because those read the
        /// updated set.
        /// </summary>
        public void AddGoods(int id, float search)
        {
            ConfManager conf = ConfManager.Instance;
            if(!conf.GoodsItem1s.ContainsKey(id)) return;
            GoodsItem goods = conf.GoodsItem1s[id];

            _use_search += search;
            _goods_set.Add(id);

            _tribe_info.HandleEffect(goods.effects);
            _tribe_info.CalcPower();
            _tribe_info.CalcImpact();
            _tribe_info.DoFoodChange();
        }

        public int GetImpact()
        {
            int impact = 0;
            ConfManager conf = ConfManager.Instance;
            foreach(var key in _goods_set) {
                if(conf.GoodsItem1s.ContainsKey(key)) {
                    impact += conf.GoodsItem1s[key].impact;
                }
            }
            return impact;
        }
        
        public float GetEffect(int key)
        {
            float value = 0;
            ConfManager conf = ConfManager.Instance;
            foreach(var id in _goods_set) {
                if(conf.GoodsItem1s.ContainsKey(id)) {
                    value += conf.GoodsItem1s[id].GetEffect(key);
                }
            }
            return value;
        }
        
        /// <summary>
        /// Only goods whose configured field equals field contribute. For example, owned items A
        /// (field 1, +2) and B (field 2, +5) give 2 for field 1.
        /// </summary>
        public float GetEffect(int field, int key)
        {
            float value = 0;
            GoodsItem goods = null;
            ConfManager conf = ConfManager.Instance;
            foreach(var id in _goods_set) {
                if(conf.GoodsItem1s.ContainsKey(id)) {
                    goods = conf.GoodsItem1s[id];
                    if(field == goods.field) {
                        value += goods.GetEffect(key);
                    }
                }
            }
            return value;
        }

        private void Reset()
        {
            _use_search = 0;
            _goods_set.Clear();
        }

        public override void Init()
        {
            Reset();
        }

        /// <summary>
        /// Reset runs first so Decode fills an empty set. Without a "goods" key the object stays
        /// empty and a stored "search" is not read.
        /// </summary>
        public override void Init(Hashtable table)
        {
            Reset();
            if (table == null || !table.ContainsKey("goods"))
            {
                Init();
                return;
            }
            HashCodeTool.Decode(table["goods"] as ArrayList, _goods_set);
            _use_search = !table.ContainsKey("search") ? _use_search : float.Parse(table["search"].ToString());
        }

        public override Hashtable Pack()
        {
            return new Hashtable
            {
                {"search", _use_search},
                {"goods", HashCodeTool.Encode(_goods_set)}
            };
        }
    }
}
