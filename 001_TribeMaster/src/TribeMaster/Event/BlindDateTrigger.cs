/*
 * Queues a BlindDate event on every call, and also a ChiefMarry event on calls where CurrentYear
 * equals the MarryAge global setting.
 */
using TribeMaster.Data;
using TribeMaster.Conf;
namespace TribeMaster.Event {
  public class BlindDateTrigger : CommonTrigger {
    public BlindDateTrigger(TribeInfo tribe, IEventManager manager)
      : base(tribe, manager) {
      // Nothing to do
    }
    override protected void OnWork() {
      var evt = _event_manager.AllocEvent();
      evt._name = "BlindDate";
      _event_manager.AppendEvent(evt);
      int year = _tribe_info.TimeManager.CurrentYear;
      // Exact equality, so ChiefMarry is queued only in calls made during that one year.
      if (year == ConfManager.Instance.GlobalInfos["MarryAge"]) {
        evt = _event_manager.AllocEvent();
        evt._name = "ChiefMarry";
        _event_manager.AppendEvent(evt);
      }
    }
  }
}
