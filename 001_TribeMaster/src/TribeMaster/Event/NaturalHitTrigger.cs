using DG.Tweening;
using System;
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;
using TribeMaster.Event;

namespace TribeMaster.Event
{
    public class NaturalHitTrigger : SpecialEventTrigger
    {
        public NaturalHitTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager) { }

        protected override void OnWork()
        {
            // The hit is picked before the fortune check but recorded only if the check passes, so
            // a failed check leaves it eligible.
            int behit = RandomBehit();

            if (behit > 0)
            {
                string key = "NaturalHit";
                EventCalc calc = CalcEvent(key, _tribe_info.Fortune.Value);
                if(calc != null)
                {
                    // The event is raised even when the loss is 0.
                    int loss = RandomLoss();

                    _tribe_info.RecordInfo.AddBehit(behit);

                    EventInfo info = _event_manager.AllocEvent();
                    info._name = key;
                    info._args["id"] = behit;
                    info._args["count"] = loss;
                    _event_manager.AppendEvent(info);
                }                
            }
        }

        public int RandomBehit()
        {
            int total = 0;

            ConfManager conf = ConfManager.Instance;

            List<BehitItem> list = new List<BehitItem>();
            foreach (BehitItem item in conf.BehitItems.Values)
            {
                // Excluding recorded or zero-weight hits means each hit happens at most once. When
                // none remain, this returns -1.
                if (item.self_weight > 0 && !_tribe_info.RecordInfo.ExistBehit(item.id))
                {
                    list.Add(item);
                    total += item.self_weight;
                }
            }
            if (total == 0)
            {
                return -1;
            }

            // Weights 5 and 15 give a total of 20. A roll of 7 leaves 2 after the first and picks
            // the second.
            int weight = conf.Random(0, total);
            foreach (BehitItem item in list)
            {
                if (weight < item.self_weight)
                {
                    return item.id;
                }
                weight -= item.self_weight;
            }

            return -1;
        }

        private int RandomLoss()
        {
            int count = _tribe_info.MemberInfo.TotalCount;

            BehitLoss conf = RandomLoss(count);
            if(conf == null)
            {
                return 0;
            }

            // 50 members at 12% lose 6.
            return _tribe_info.MemberInfo.TotalCount * ConfManager.Instance.Random(conf.down_loss, conf.up_loss + 1) / 100;
        }

        protected BehitLoss RandomLoss(int count)
        {
            ConfManager conf = ConfManager.Instance;

            int level = conf.GetTribeLevel(count).level;

            if (!conf.BehitLosss.ContainsKey(level))
            {
                return null;
            }

            // If a level's weights sum below 100, high rolls return null and the loss is 0.
            int weight = conf.Random(0, 100);
            foreach (BehitLoss loss in conf.BehitLosss[level])
            {
                if (weight < loss.self_weight)
                {
                    return loss;
                }
                weight -= loss.self_weight;
            }

            return null;
        }
    }
}
