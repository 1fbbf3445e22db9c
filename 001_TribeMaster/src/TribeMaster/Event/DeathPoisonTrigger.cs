/*
 * Raises a death event counting dead children, drawn from 1 up to the allowed maximum. The key
 * defaults to DeathPoison, and a subclass can pass another key through the protected constructor.
 */
using System;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class DeathPoisonTrigger : SpecialEventTrigger
    {
        private string _key;

        public DeathPoisonTrigger(TribeInfo tribe, IEventManager manager)
            : this(tribe, manager, "DeathPoison") { }

        protected DeathPoisonTrigger(TribeInfo tribe, IEventManager manager, string key)
            : base(tribe, manager)
        {
            _key = key;
        }

        protected override void OnWork()
        {
            string key = _key;
            EventCalc calc = CalcEvent(key, _tribe_info.Fortune.Value);
            if (calc == null)
            {
                return;
            }

            // The dead are children, as many as other_limit, the children there are and the deaths
            // the year still allows.
            MemberInfo member = _tribe_info.MemberInfo;
            int max = Math.Min(calc.other_limit, member.GetCount(ConfManager.Instance.SectionAges[1]));
            // Example: other_limit 2, 5 children and 3 deaths still allowed give max 2, so the
            // count is 1 or 2. With no deaths left, max is 0 and no event is raised.
            max = Math.Min(max, member.DeathLimit - member.DeathCount);
            if (max <= 0)
            {
                return;
            }

            EventInfo info = _event_manager.AllocEvent();
            info._name = key;
            info._args["count"] = ConfManager.Instance.Random(1, max + 1);
            _event_manager.AppendEvent(info);
        }
    }
}
