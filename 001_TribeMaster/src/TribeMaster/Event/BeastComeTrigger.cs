/*
 * Picks a random beast entry that has not yet occurred, then a random tribe whose relation passes
 * the beast kind's check, and queues a BeastCome event carrying both ids. The beast is recorded as
 * occurred only after a tribe is found, so a call with no eligible tribe leaves that beast
 * available for later calls. The relation change is applied before the event is queued.
 */
using System.Collections.Generic;
using TribeMaster.Data;
using TribeMaster.Conf;
namespace TribeMaster.Event {
  public class BeastComeTrigger : CommonTrigger {
    public BeastComeTrigger(TribeInfo tribe, IEventManager manager)
      : base(tribe, manager) {
      // Nothing to do
    }
    override protected void OnWork() {
      BeastItem beast_item = RandomBeast();
      if (beast_item == null) {
        return;
      }
      BeastKind kind_item = ConfManager.Instance.BeastKinds[beast_item.kind];
      SocialData tribe = RandomTribe(kind_item);
      if (tribe == null) {
        return;
      }
      tribe.ChangeRelation(kind_item.relation);
      _tribe_info.BeastInfo.AddOccur(beast_item.id);
      var evt = _event_manager.AllocEvent();
      evt._name = "BeastCome";
      evt._args["id"] = beast_item.id;
      evt._args["tribe_id"] = tribe.ID;
      _event_manager.AppendEvent(evt);
    }
    private BeastItem RandomBeast() {
      ConfManager confMgr = ConfManager.Instance;
      BeastInfo beastInfo = _tribe_info.BeastInfo;
      RandomBeast conf = GetRandomBeast();
      if (conf == null) {
        return null;
      }
      var beasts = new List<BeastItem>();
      // Only beasts of the configured kind that BeastInfo has not yet recorded are candidates, and
      // the pick among them is uniform.
      foreach (BeastItem item in confMgr.BeastItem2s[conf.kind]) {
        if (!beastInfo.IsOccur(item.id))
          beasts.Add(item);
      }
      if (beasts.Count == 0) {
        return null;
      }
      return beasts[confMgr.Random(0, beasts.Count)];
    }
    private SocialData RandomTribe(BeastKind kind_conf) {
      var tribes = new List<SocialData>();
      foreach (SocialData data in _tribe_info.SocialInfo.SocialDict.Values) {
        // Entries with Status 0 are skipped before the relation check, so they can never be
        // chosen.
        if (data.Status == 0)
          continue;
        if (data.CheckRelation(kind_conf.relation))
          tribes.Add(data);
      }
      if (tribes.Count == 0)
        return null;
      return tribes[ConfManager.Instance.Random(0, tribes.Count)];
    }
  }
}
