using System.Collections.Generic;
using TribeMaster.Data;
using TribeMaster.Conf;
namespace TribeMaster.Event {
  public class ChiefChildTrigger : CommonTrigger {
    public ChiefChildTrigger(TribeInfo tribe, IEventManager manager)
      : base(tribe, manager) {
      // Nothing to do
    }
    /// <summary>
    /// Queues at most one ChiefChild, as soon as any of the chief's wives has fewer children
    /// than child_count.
    /// </summary>
    override protected void OnWork() {
      int ChildMax = GameControl.Instance.ActiveManager.GetFuncInfo("child_count");
      List<FigureData> list = _tribe_info.FigureInfo.GetFigures((int)FigureKind.Wife);
      foreach (var item in list) {
        if (item.Childs.Count < ChildMax) {// 有酋长允许生孩子
          var evt = _event_manager.AllocEvent();
          evt._name = "ChiefChild";
          _event_manager.AppendEvent(evt);
          break;
        }
      }
    }
  }
}
