/*
 * Queues one ChiefInherit event once the chief's age reaches ChiefRetireAge, but only if at least
 * one figure's age lies within the inclusive limits of SectionAges[2].
 */
using TribeMaster.Data;
using TribeMaster.Conf;
namespace TribeMaster.Event {
  public class ChiefInheritTrigger : CommonTrigger {
    public ChiefInheritTrigger(TribeInfo tribe, IEventManager manager)
      : base(tribe, manager) {
      // Nothing to do
    }
    override protected void OnWork() {
      FigureData chief = _tribe_info.FigureInfo.GetChief();
      if (chief == null) {
        return;
      }
      ConfManager confMgr = ConfManager.Instance;
      int year = _tribe_info.TimeManager.CurrentYear;
      int limit = confMgr.GlobalInfos["ChiefRetireAge"];
      if (limit > year - chief.Birth) {
        return;
      }
      SectionAge worker = confMgr.SectionAges[2];
      // The scan stops at the first figure of qualifying age, so each call queues at most one
      // event.
      foreach (FigureData figure in _tribe_info.FigureInfo.FigureDict.Values) {
        int age = year - figure.Birth;
        if (worker.down_limit <= age && age <= worker.up_limit) { // 检查适龄成员
          var evt = _event_manager.AllocEvent();
          evt._name = "ChiefInherit";
          _event_manager.AppendEvent(evt);
          break;
        }
      }
    }
  }
}
