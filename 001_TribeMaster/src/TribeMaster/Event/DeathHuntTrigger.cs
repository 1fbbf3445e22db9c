/*
 * Raises a death event with a random count of dead workers from one job. The public constructor
 * sets DeathHunt and hunters (job 2). The protected constructor lets a subclass reuse the same
 * logic with another key and job.
 */
using System;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class DeathHuntTrigger : SpecialEventTrigger
    {
        private string _key;
        private int _job;

        public DeathHuntTrigger(TribeInfo tribe, IEventManager manager)
            : this(tribe, manager, "DeathHunt", 2) { }

        protected DeathHuntTrigger(TribeInfo tribe, IEventManager manager, string key, int job)
            : base(tribe, manager)
        {
            _key = key;
            _job = job;
        }

        protected override void OnWork()
        {
            string key = _key;
            EventCalc calc = CalcEvent(key, _tribe_info.Fortune.Value);
            if (calc == null)
            {
                return;
            }

            // The dead are workers of the job (hunters 2, collectors 3) of working age, at most
            // other_limit and the deaths the year still allows.
            MemberInfo member = _tribe_info.MemberInfo;
            int max = Math.Min(_tribe_info.AllocInfo.GetAlloc(_job).Count, member.GetCount(ConfManager.Instance.SectionAges[2]));
            // Example: 4 hunters, 6 people of working age, other_limit 3, and a death limit of 5
            // with 4 deaths already counted. That gives max 1, so the count is 1. With no deaths
            // left, max is 0 and nothing is raised.
            max = Math.Min(max, Math.Min(calc.other_limit, member.DeathLimit - member.DeathCount));
            if (max <= 0)
            {
                return;
            }

            EventInfo info = _event_manager.AllocEvent();
            info._name = key;
            // The count runs from 1 to max inclusive.
            info._args["count"] = ConfManager.Instance.Random(1, max + 1);
            _event_manager.AppendEvent(info);
        }
    }
}
