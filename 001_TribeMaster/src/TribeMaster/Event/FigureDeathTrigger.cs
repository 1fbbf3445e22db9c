/*
 * Queues a FigureDeath event for every non-chief figure whose age exceeds the age limit chosen by
 * the tribe's medical value, so one call may queue several events.
 */
using TribeMaster.Data;
using TribeMaster.Conf;
namespace TribeMaster.Event {
  public class FigureDeathTrigger : CommonTrigger {
    public FigureDeathTrigger(TribeInfo tribe, IEventManager manager)
      : base(tribe, manager) {
      // Nothing to do
    }
    override protected void OnWork() {
      ConfManager confMgr = ConfManager.Instance;
      // The medical value is truncated to int before the lookup, and a missing DeathAgine entry
      // means no events.
      DeathAgine conf = confMgr.GetDeathAgine((int)_tribe_info.GetMedical());
      if (conf == null) {
        return;
      }
      int year = _tribe_info.TimeManager.CurrentYear;
      foreach (FigureData figure in _tribe_info.FigureInfo.FigureDict.Values) {
        if (year - figure.Birth > conf.age_limit && figure.Type != (int)FigureKind.Chief) { // 检查寿数
          var evt = _event_manager.AllocEvent();
          evt._name = "FigureDeath";
          evt._args["id"] = figure.ID;
          _event_manager.AppendEvent(evt);
        }
      }
    }
  }
}
