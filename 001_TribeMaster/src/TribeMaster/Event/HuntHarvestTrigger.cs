/*
 * Raises HuntHarvest with one animal id, chosen uniformly among the animals not yet recorded, and
 * records it. Hunters must be assigned and CalcEvent must succeed first.
 */
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class HuntHarvestTrigger : SpecialEventTrigger
    {
        public HuntHarvestTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager) { }

        protected override void OnWork()
        {
            string key = "HuntHarvest";
            // Only while someone hunts (job 2); each animal is caught once.
            if (_tribe_info.AllocInfo.GetAlloc(2).Count <= 0)
            {
                return;
            }
            EventCalc calc = CalcEvent(key, _tribe_info.Fortune.Value);
            if (calc == null)
            {
                return;
            }

            List<int> list = new List<int>();
            foreach (int id in ConfManager.Instance.AnimalItems.Keys)
            {
                if (!_tribe_info.RecordInfo.ExistAnimal(id))
                {
                    list.Add(id);
                }
            }
            // Once every animal is recorded, this trigger raises nothing, since nothing here
            // resets that record.
            if (list.Count == 0)
            {
                return;
            }
            int animal = list[ConfManager.Instance.Random(0, list.Count)];
            // The animal is recorded before the event is appended, so it already counts as caught
            // while the event waits to be handled.
            _tribe_info.RecordInfo.AddAnimal(animal);

            EventInfo info = _event_manager.AllocEvent();
            info._name = key;
            info._args["id"] = animal;
            _event_manager.AppendEvent(info);
        }
    }
}
