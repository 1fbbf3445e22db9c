/*
 * Queues one OfferPrompt event with no arguments every time OnWork runs, applying no condition of
 * its own.
 */
using TribeMaster.Data;
using TribeMaster.Conf;
namespace TribeMaster.Event {
  public class OfferPromptTrigger : CommonTrigger {
    public OfferPromptTrigger(TribeInfo tribe, IEventManager manager)
      : base(tribe, manager) {
      // Nothing to do
    }
    override protected void OnWork() {
      var evt = _event_manager.AllocEvent();
      evt._name = "OfferPrompt";
      _event_manager.AppendEvent(evt);
    }
  }
}
