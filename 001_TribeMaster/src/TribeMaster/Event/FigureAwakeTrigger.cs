/*
 * Raises the FigureAwake event: the event is rolled against the tribe's fortune, a field is drawn,
 * and the tribe creates a figure in that field, whose ID the event carries. Any null along the way
 * ends the check with no event raised.
 */
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class FigureAwakeTrigger : SpecialEventTrigger
    {
        public FigureAwakeTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager) { }

        protected override void OnWork()
        {
            string key = "FigureAwake";
            // The fortune value picks the band of FigureAwake rows that is rolled, so null means
            // either no band matched or the roll failed.
            EventCalc calc = CalcEvent(key, _tribe_info.Fortune.Value);
            if (calc == null)
            {
                return;
            }

            // A member awakens as a figure of a field drawn for the fortune level, the way a
            // breakthrough creates one.
            RandomFigure2 random = GetRandomFigure2();
            if (random == null)
            {
                return;
            }
            FigureData figure = _tribe_info.CreateFigure(random.field);
            if (figure == null)
            {
                return;
            }

            EventInfo info = _event_manager.AllocEvent();
            info._name = key;
            info._args["id"] = figure.ID;
            _event_manager.AppendEvent(info);
        }
    }
}
