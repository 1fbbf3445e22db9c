/*
 * Event handler built from a tribe, a story control and an event manager; its check accepts every
 * event info, while its handle and finish steps do nothing.
 */
using TribeMaster.Data;

namespace TribeMaster.Event {

    public class CenturyFloodHandler : EventHandler {

        public CenturyFloodHandler(TribeInfo tribe, StoryControl control, IEventManager manager) : base(tribe, control, manager) {

        }

        protected override bool OnCheck(EventInfo info) {
            return true;
        } 

        protected override void OnHandle(EventInfo info) {
            
        }

        protected override void OnFinish() {
        }
    }
}
