/*
 * Raises the FarmDamage event, which has no arguments, each time CalcEvent on the tribe's fortune
 * returns a result. Unlike the harvest triggers, it checks no job.
 */
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class FarmDamageTrigger : SpecialEventTrigger
    {
        public FarmDamageTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager) { }

        protected override void OnWork()
        {
            string key = "FarmDamage";
            // The event carries no arguments; its outcome comes from the event_back rows.
            EventCalc calc = CalcEvent(key, _tribe_info.Fortune.Value);
            // A null CalcEvent result means no event this time.
            if (calc != null)
            {
                EventInfo info = _event_manager.AllocEvent();
                info._name = key;
                _event_manager.AppendEvent(info);
            }
        }
    }
}
