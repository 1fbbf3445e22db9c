/*
 * Rolls the "GodfAppear" chance against the tribe's current Fortune through CalcEvent and, when it
 * succeeds, queues an event with that name and no arguments through the event manager; otherwise
 * nothing happens.
 */
using DG.Tweening;
using TribeMaster.Conf;
using TribeMaster.Data;
using TribeMaster.Event;

namespace TribeMaster.Event
{
    public class GodfAppearTrigger : SpecialEventTrigger
    {
        public GodfAppearTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager) { }

        protected override void OnWork()
        {
            string key = "GodfAppear";
            EventCalc calc = CalcEvent(key, _tribe_info.Fortune.Value);
            if (calc != null)
            {
                EventInfo info = _event_manager.AllocEvent();
                info._name = key;
                _event_manager.AppendEvent(info);
            }
        }
    }
}
