using System;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class DeathHuntTrigger : SpecialEventTrigger
    {
        public DeathHuntTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager) { }

        protected override void OnWork()
        {
            string key = "DeathHunt";
            EventCalc calc = CalcEvent(key, _tribe_info.Fortune.Value);
            if (calc == null)
            {
                return;
            }

            // The dead are hunters (job 2) of working age, at most other_limit and the deaths the
            // year still allows.
            MemberInfo member = _tribe_info.MemberInfo;
            int max = Math.Min(_tribe_info.AllocInfo.GetAlloc(2).Count, member.GetCount(ConfManager.Instance.SectionAges[2]));
            max = Math.Min(max, Math.Min(calc.other_limit, member.DeathLimit - member.DeathCount));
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
