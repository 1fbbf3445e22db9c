using System;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class DeathRiverTrigger : SpecialEventTrigger
    {
        public DeathRiverTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager) { }

        protected override void OnWork()
        {
            string key = "DeathRiver";
            EventCalc calc = CalcEvent(key, _tribe_info.Fortune.Value);
            if (calc == null)
            {
                return;
            }

            // The same limits as the poison deaths.
            MemberInfo member = _tribe_info.MemberInfo;
            int max = Math.Min(calc.other_limit, member.GetCount(ConfManager.Instance.SectionAges[1]));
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
