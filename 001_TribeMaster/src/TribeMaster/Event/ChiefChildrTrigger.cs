/*
 * Rolls whether the chief gains a child. If so, it creates a Child figure with a field and talent
 * drawn from configuration, links it to the chief, and queues a ChiefChildr event with the child's
 * id. The three random helpers run in order, and any failing one ends the call with no changes.
 */
using TribeMaster.Data;
using TribeMaster.Conf;
namespace TribeMaster.Event {
  public class ChiefChildrTrigger : CommonTrigger {
    public ChiefChildrTrigger(TribeInfo tribe, IEventManager manager)
      : base(tribe, manager) {
      // Nothing to do
    }
    override protected void OnWork() {
      FigureData chief = _tribe_info.FigureInfo.GetChief();
      if (chief == null || chief.ID == 1) {
        return;
      }
      if (!RandomChild(chief)) {
        return;
      }
      ChildField field = RandomField(chief);
      if (field == null) {
        return;
      }
      ConfManager confMgr = ConfManager.Instance;
      int talent = RandomTalent(chief, field);
      FigureData child = _tribe_info.FigureInfo.AddFigure(_tribe_info.TimeManager.CurrentYear,
          confMgr.RandPeopleSex(1), (int)FigureKind.Child, field.child, talent);
      chief.AddChild(child.ID);
      // The chief fills the parent slot that matches Sex: 0 sets the first slot, anything else
      // sets the second, and the other slot stays -1.
      if (chief.Sex == 0) {
        child.SetParent(chief.ID, -1);
      }
      else {
        child.SetParent(-1, chief.ID);
      }
      var evt = _event_manager.AllocEvent();
      evt._name = "ChiefChildr";
      evt._args["id"] = child.ID;
      _event_manager.AppendEvent(evt);
    }
    protected bool RandomChild(FigureData chief) {
      ConfManager confMgr = ConfManager.Instance;
      int fortune = _tribe_info.Fortune.Value;
      TribeFortune confFortune = confMgr.GetTribeFortune(fortune);
      if (!confMgr.RandomChilds.ContainsKey(confFortune.level)) {
        return false;
      }
      int age = _tribe_info.TimeManager.CurrentYear - chief.Birth;
      if (!confMgr.RandomChilds[confFortune.level].ContainsKey(age)) {
        return false;
      }
      RandomChild conf = confMgr.RandomChilds[confFortune.level][age];
      // The entry is looked up by fortune level and then by the chief's exact age, and a missing
      // entry means no child. The chance is conf.rate against a Random(0, 100) draw.
      return confMgr.Random(0, 100) < conf.rate;
    }
    protected ChildField RandomField(FigureData chief) {
      ConfManager confMgr = ConfManager.Instance;
      if (!confMgr.ChildFields.ContainsKey(chief.Fieldt)) {
        return null;
      }
      // Weighted pick: with weights 30, 50 and 20 and a draw of 65, the first entry reduces the
      // draw to 35, which is below 50, so the second entry is chosen. If the weights sum below the
      // draw, the result is null.
      int weight = confMgr.Random(0, 100);
      foreach (ChildField conf in confMgr.ChildFields[chief.Fieldt]) {
        if (weight < conf.weight) {
          return conf;
        }
        weight -= conf.weight;
      }
      return null;
    }
    protected int RandomTalent(FigureData chief, ChildField conf) {
      float bonus = GameControl.Instance.AchievManager.GetEffect(52);
      // Bounds are truncated percentages of Fieldv: Fieldv 50 with rates 80 and 120 and no bonus
      // gives 40 and 60.
      int down = (int)(chief.Fieldv * (conf.down_rate + bonus) / 100.0f);
      int up = (int)(chief.Fieldv * (conf.up_rate + bonus) / 100.0f);
      // Keeps the upper bound above the lower so the range is never empty or inverted. A result at
      // or below zero becomes 1.
      if (up <= down) {
        up = down + 1;
      }
      int result = ConfManager.Instance.Random(down, up);
      if (result <= 0) {
        result = 1;
      }
      return result;
    }
  }
}
