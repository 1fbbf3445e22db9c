/*
 * Raises the ChiefOddity event with one oddity, drawn by weight from those the tribe has not yet
 * recorded. The chosen oddity is recorded so it is not drawn again until the record is reset.
 * CalcEvent on the tribe's fortune first decides whether the event happens at all.
 */
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class ChiefOddityTrigger : SpecialEventTrigger
    {
        public ChiefOddityTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager) { }

        protected override void OnWork()
        {
            string key = "ChiefOddity";
            EventCalc calc = CalcEvent(key, _tribe_info.Fortune.Value);
            if (calc == null)
            {
                return;
            }

            // Each oddity comes once; when all have come, the record is cleared and they can
            // come again.
            OddityItem item = RandomOddity();
            if (item == null)
            {
                _tribe_info.RecordInfo.ResetOddity();
                item = RandomOddity();
            }
            if (item == null)
            {
                return;
            }

            _tribe_info.RecordInfo.AddOddity(item.id);

            EventInfo info = _event_manager.AllocEvent();
            info._name = key;
            info._args["id"] = item.id;
            _event_manager.AppendEvent(info);
        }

        private OddityItem RandomOddity()
        {
            int total = 0;
            ConfManager conf = ConfManager.Instance;

            List<OddityItem> list = new List<OddityItem>();
            foreach (OddityItem item in conf.OddityItems.Values)
            {
                // Oddities with zero weight are never drawn and add nothing to the total.
                if (item.weight > 0 && !_tribe_info.RecordInfo.ExistOddity(item.id))
                {
                    list.Add(item);
                    total += item.weight;
                }
            }
            if (total == 0)
            {
                return null;
            }

            // Weighted draw, with Random's upper bound exclusive, as the list indexing in these
            // triggers requires. With weights 3 and 5 (total 8), a draw of 0 to 2 picks the first
            // oddity and 3 to 7 the second.
            int weight = conf.Random(0, total);
            foreach (OddityItem item in list)
            {
                if (weight < item.weight)
                {
                    return item;
                }
                weight -= item.weight;
            }

            return null;
        }
    }
}
