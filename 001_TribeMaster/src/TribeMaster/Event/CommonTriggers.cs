/*
 * Triggers that each look at the tribe's state or the configuration and, when their condition
 * holds, allocate an event from the event manager, name it, optionally attach arguments, and
 * append it. The conditions are the current year having an ending warning, the started ordeal's
 * ending type, a policy set to a configured option, and enough unspent search points. The catch
 * and search triggers also draw random numbers from the configuration manager. The search trigger
 * also adds the found goods to the tribe and records an achievement stat.
 */
using System;
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event {

    public class HavocWarnTrigger : CommonTrigger {
        
        public HavocWarnTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager) {

        }

        /// <summary>
        /// Fires only in years that have an entry in the ending-warning table; the event carries a
        /// name and no arguments.
        /// </summary>
        protected override void OnWork() {
            int year = _tribe_info.TimeManager.CurrentYear;
            if (!ConfManager.Instance.EndingWarns.ContainsKey(year)) {
                return;
            }
            // The event is named before it is appended, so the manager receives it complete.
            var e = _event_manager.AllocEvent();
            e._name = "HavocWarn";
            _event_manager.AppendEvent(e);
        }
    }

    public class CenturyFloodTrigger : CommonTrigger {

        public CenturyFloodTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager) {

        }

        /// <summary>
        /// There is no condition here: every call queues a CenturyFlood event.
        /// </summary>
        protected override void OnWork() {
            var e = _event_manager.AllocEvent();
            e._name = "CenturyFlood";
            _event_manager.AppendEvent(e);
        }
    }

    public class OrdealFloodTrigger : CommonTrigger {

        public OrdealFloodTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager) {

        }

        protected override void OnWork() {
            var start_ordeal = _tribe_info.OrdealInfo.GetStartOrdeal();
            // Nothing is queued when no ordeal has started or when the started one ends in another
            // way.
            if (start_ordeal == null || start_ordeal.ending_type != (int)EndingType.Flood) {
                return;
            }
            var e = _event_manager.AllocEvent();
            e._name = "OrdealFlood";
            _event_manager.AppendEvent(e);
        }
    }

    public class OrdealAlienTrigger : CommonTrigger {

        public OrdealAlienTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager) {

        }

        protected override void OnWork() {
            var start_ordeal = _tribe_info.OrdealInfo.GetStartOrdeal();
            // Same gate as the flood trigger, but for the alien ending type.
            if (start_ordeal == null || start_ordeal.ending_type != (int)EndingType.Alien) {
                return;
            }
            var e = _event_manager.AllocEvent();
            e._name = "OrdealAlien";
            _event_manager.AppendEvent(e);
        }
    }

    /// <summary>
    /// 弃老
    /// </summary>
    public class ExpelOlderTrigger : CommonTrigger {

        public ExpelOlderTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager) {

        }

        protected override void OnWork() {
            var conf = ConfManager.Instance;
            // Fires only when the tribe's chosen option for the configured policy ID equals the
            // configured option value; any other choice returns early.
            if (_tribe_info.PolicyInfo.GetPolicy(conf.GlobalInfos["ExpelOlderID"]) != conf.GlobalInfos["ExpelOlderOpt"]) {
                return;
            }
            var e = _event_manager.AllocEvent();
            e._name = "ExpelOlder";
            _event_manager.AppendEvent(e);
        }
    }

    /// <summary>
    /// 抓人
    /// </summary>
    public class CatchHumanTrigger : CommonTrigger {

        public CatchHumanTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager) {

        }

        protected override void OnWork() {
            var conf = ConfManager.Instance;
            if (_tribe_info.PolicyInfo.GetPolicy(conf.GlobalInfos["CatchHumanID"]) != conf.GlobalInfos["CatchHumanOpt"]) {
                return;
            }
            var random = GetRandomPeople1();
            if (random == null) {
                return;
            }
            // Caps the catch at half the population, rounded down. With 9 members the cap is 4, so
            // draws of 3, 4, 5 and 6 become 3, 4, 4 and 4; with 1 member the cap is 0 and the
            // event carries a count of 0.
            var max = _tribe_info.TotalCount / 2;
            // up_count + 1 is passed so that up_count itself can be drawn.
            var count = conf.Random(random.down_count, random.up_count+1);
            if(count > max) {
                count = max;
            }
            var e = _event_manager.AllocEvent();
            e._name = "CatchHuman";
            e._args["count"] = count;
            _event_manager.AppendEvent(e);
        }
    }

    /// <summary>
    /// 寻找工具
    /// </summary>
    public class SearchGoodsTrigger : CommonTrigger {

        public SearchGoodsTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager) {

        }

        protected override void OnWork() {
            // 随机工具
            if(_tribe_info.GetSearchGrow() == 0) {
                return;
            }
            var conf = ConfManager.Instance;
            var fortuneID = _tribe_info.Fortune.Value;
            var fortune = conf.GetTribeFortune(fortuneID);
            var info = _tribe_info.GoodsInfo;
            var subValue = fortune.goods_search;
            // Unspent search points. The fortune's goods_search value is both the minimum needed
            // here and the amount passed to AddGoods: 12 points with 5 used leaves 7, which fails
            // against a cost of 8.
            var needSearch = _tribe_info.Search.Value - info.UseSearch;
            if(needSearch < subValue) {
                // 搜寻点不足
                return;
            }
            var random = GetRandomGoods(false);
            if(random == null) {
                return;
            }
            var goods_list = new List<GoodsItem>();
            // Only items of the drawn type that the tribe does not own yet are candidates; if it
            // owns all of them, nothing is found.
            foreach(var item in conf.GoodsItem2s[random.type]) {
                if(!info.IsExist(item.id)) {
                    goods_list.Add(item);
                }
            }
            if(goods_list.Count== 0) {
                return;
            }
            // Uniform pick: the draw is used directly as a list index, so the upper bound Count is
            // never returned.
            var random_goods = goods_list[conf.Random(0, goods_list.Count)];
            info.AddGoods(random_goods.id, subValue);
            var e = _event_manager.AllocEvent();
            e._name = "SearchGoods";
            e._args["id"] = random_goods.id;
            _event_manager.AppendEvent(e);
            // Only goods types 1 and 2 add an achievement stat; other types record none.
            switch (random_goods.type) {
                case 1:
                    GameControl.Instance.AchievManager.AddStat(Stat.EquipTool, 1);
                    break;
                case 2:
                    GameControl.Instance.AchievManager.AddStat(Stat.WeaponTool, 1);
                    break;
            }
        }
    }
}
