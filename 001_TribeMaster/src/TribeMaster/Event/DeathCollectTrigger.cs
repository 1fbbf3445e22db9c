using System;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class DeathCollectTrigger : SpecialEventTrigger
    {
        public DeathCollectTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager) { }

        protected override void OnWork()
        {
            string key = "DeathCollect";
            EventCalc calc = CalcEvent(key, _tribe_info.Fortune.Value);
            if (calc == null)
            {
                return;
            }

            // The same limits as the hunt deaths, for the collectors (job 3).
            MemberInfo member = _tribe_info.MemberInfo;
            int max = Math.Min(_tribe_info.AllocInfo.GetAlloc(3).Count, member.GetCount(ConfManager.Instance.SectionAges[2]));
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
