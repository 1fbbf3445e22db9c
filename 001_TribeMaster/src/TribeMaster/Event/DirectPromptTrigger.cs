/*
 * Queues a DirectPrompt event whenever the tribe's Direct value is not a key of FieldItems. A
 * recognised value produces nothing.
 */
using TribeMaster.Data;
using TribeMaster.Conf;
namespace TribeMaster.Event {
  public class DirectPromptTrigger : CommonTrigger {
    public DirectPromptTrigger(TribeInfo tribe, IEventManager manager)
      : base(tribe, manager) {
      // Nothing to do
    }
    override protected void OnWork() {
      if (ConfManager.Instance.FieldItems.ContainsKey(_tribe_info.Direct.Value))
        return;
      var evt = _event_manager.AllocEvent();
      evt._name = "DirectPrompt";
      _event_manager.AppendEvent(evt);
    }
  }
}
