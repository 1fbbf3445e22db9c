/*
 * Picks a random hit entry, then rolls the "NaturalHit" chance against Fortune, and only when both
 * succeed records the hit on the tribe and queues an event carrying the hit id and a loss count.
 * The loss is a percentage of total members, drawn from a band chosen by member count.
 */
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
            // A value of -1 means EventRandom gave no entry, which skips the event entirely.
            int behit = RandomBehit();

            if (behit > 0)
            {
                string key = "NaturalHit";
                EventCalc calc = CalcEvent(key, _tribe_info.Fortune.Value);
                if(calc != null)
                {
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
            BehitItem item = EventRandom.RandomBehit(_tribe_info, true);
            return item == null ? -1 : item.id;
        }

        private int RandomLoss()
        {
            int count = _tribe_info.MemberInfo.TotalCount;

            BehitLoss conf = RandomLoss(count);
            if(conf == null)
            {
                return 0;
            }

            // Integer math truncates: 200 members and a draw of 15 give 200*15/100 = 30, while 5
            // members and 15 give 0.
            return _tribe_info.MemberInfo.TotalCount * ConfManager.Instance.Random(conf.down_loss, conf.up_loss + 1) / 100;
        }

        protected BehitLoss RandomLoss(int count)
        {
            return EventRandom.RandomLoss(count, true);
        }
    }
}
