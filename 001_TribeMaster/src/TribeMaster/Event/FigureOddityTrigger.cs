/*
 * Raises FigureOddity for one figure, chosen uniformly among those whose field is configured and
 * whose field value reaches other_limit. No event is raised when no figure qualifies or CalcEvent
 * fails.
 */
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class FigureOddityTrigger : SpecialEventTrigger
    {
        public FigureOddityTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager) { }

        protected override void OnWork()
        {
            string key = "FigureOddity";
            EventCalc calc = CalcEvent(key, _tribe_info.Fortune.Value);
            if (calc == null)
            {
                return;
            }

            // other_limit is the talent a figure needs to show the oddity; figures without a
            // configured field never do.
            ConfManager conf = ConfManager.Instance;
            List<FigureData> list = new List<FigureData>();
            foreach (FigureData data in _tribe_info.FigureInfo.FigureDict.Values)
            {
                // With other_limit 60, a figure with Fieldv 60 qualifies and one with 59 does not.
                if (conf.FieldItems.ContainsKey(data.Fieldt) && data.Fieldv >= calc.other_limit)
                {
                    list.Add(data);
                }
            }
            if (list.Count == 0)
            {
                return;
            }

            EventInfo info = _event_manager.AllocEvent();
            info._name = key;
            // Figures are not recorded, so the same figure can be chosen again on a later run.
            info._args["id"] = list[conf.Random(0, list.Count)].ID;
            _event_manager.AppendEvent(info);
        }
    }
}
