/*
 * Raises RefugeeJoin with a refugee count drawn from 1 to other_limit inclusive, when CalcEvent on
 * the tribe's fortune succeeds.
 */
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class RefugeeJoinTrigger : SpecialEventTrigger
    {
        public RefugeeJoinTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager) { }

        protected override void OnWork()
        {
            string key = "RefugeeJoin";
            EventCalc calc = CalcEvent(key, _tribe_info.Fortune.Value);
            // other_limit is the most refugees that come at once; below 1 none come.
            if (calc == null || calc.other_limit < 1)
            {
                return;
            }

            EventInfo info = _event_manager.AllocEvent();
            info._name = key;
            // Example: other_limit 3 gives a count of 1, 2 or 3.
            info._args["count"] = ConfManager.Instance.Random(1, calc.other_limit + 1);
            _event_manager.AppendEvent(info);
        }
    }
}
