/*
 * Raises CollectHarve with one plant id, picked uniformly among the plants not yet recorded for
 * the tribe, and records it. Collectors must be assigned and CalcEvent must succeed first.
 */
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class CollectHarveTrigger : SpecialEventTrigger
    {
        public CollectHarveTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager) { }

        protected override void OnWork()
        {
            string key = "CollectHarve";
            // Only while someone collects (job 3); each plant is found once.
            if (_tribe_info.AllocInfo.GetAlloc(3).Count <= 0)
            {
                return;
            }
            // The collector check runs before CalcEvent, so with no collectors CalcEvent is never
            // called.
            EventCalc calc = CalcEvent(key, _tribe_info.Fortune.Value);
            if (calc == null)
            {
                return;
            }

            List<int> list = new List<int>();
            foreach (int id in ConfManager.Instance.VgtableItems.Keys)
            {
                if (!_tribe_info.RecordInfo.ExistVgtable(id))
                {
                    list.Add(id);
                }
            }
            // When every plant is recorded, nothing is raised; unlike the oddities, this record is
            // not reset here.
            if (list.Count == 0)
            {
                return;
            }
            int vgtable = list[ConfManager.Instance.Random(0, list.Count)];
            _tribe_info.RecordInfo.AddVgtable(vgtable);

            EventInfo info = _event_manager.AllocEvent();
            info._name = key;
            info._args["id"] = vgtable;
            _event_manager.AppendEvent(info);
        }
    }
}
