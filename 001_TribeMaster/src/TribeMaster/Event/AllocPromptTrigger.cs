/*
 * Queues an AllocPrompt event when the count GetCount returns for SectionAges[2] exceeds
 * AllocInfo.TotalCount.
 */
using TribeMaster.Data;
using TribeMaster.Conf;
namespace TribeMaster.Event {
  public class AllocPromptTrigger : CommonTrigger {
    public AllocPromptTrigger(TribeInfo tribe, IEventManager manager)
      : base(tribe, manager) {
      // Nothing to do
    }
    override protected void OnWork() {
      ConfManager confMgr = ConfManager.Instance;
      int count = _tribe_info.GetCount(confMgr.SectionAges[2]);
      // A count equal to TotalCount also returns early, so the prompt is queued only while the
      // count is strictly larger.
      if (count <= _tribe_info.AllocInfo.TotalCount) {
        return;
      }
      var evt = _event_manager.AllocEvent();
      evt._name = "AllocPrompt";
      _event_manager.AppendEvent(evt);
    }
  }
}
