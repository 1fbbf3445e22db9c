/*
 * At the current fortune level, walks the RandomBreak entries. For the first entry whose field
 * points qualify, it creates a figure for that field, subtracts all of those points and queues a
 * FigureBreach event.
 */
using TribeMaster.Data;
using TribeMaster.Conf;
namespace TribeMaster.Event {
  public class FigureBreachTrigger : CommonTrigger {
    public FigureBreachTrigger(TribeInfo tribe, IEventManager manager)
      : base(tribe, manager) {
      // Nothing to do
    }
    override protected void OnWork() {
      ConfManager confMgr = ConfManager.Instance;
      int fortune = _tribe_info.Fortune.Value;
      TribeFortune confFortune = confMgr.GetTribeFortune(fortune);
      if (!confMgr.RandomBreaks.ContainsKey(confFortune.level)) {
        return;
      }
      foreach (RandomBreak conf in confMgr.RandomBreaks[confFortune.level].Values) {
        float point = _tribe_info.MemberInfo.GetPoint(conf.field);
        // Points at or above up_limit always qualify, and in that case no random draw is made.
        // Points from down_limit up to up_limit qualify with a conf.rate chance. If CreateFigure
        // returns null, the call ends and the points are kept.
        if (point >= conf.up_limit ||
            (point >= conf.down_limit && confMgr.Random(0, 100) < conf.rate)) {
          FigureData figure = _tribe_info.CreateFigure(conf.field);
          if (figure == null) {
            return;
          }
          _tribe_info.MemberInfo.UpdPoint(conf.field, -point);
          var evt = _event_manager.AllocEvent();
          evt._name = "FigureBreach";
          evt._args["id"] = figure.ID;
          _event_manager.AppendEvent(evt);
          break;
        }
      }
    }
  }
}
