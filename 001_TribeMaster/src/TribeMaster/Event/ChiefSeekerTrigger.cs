/*
 * Raises the ChiefSeeker event by adding a new People figure to the tribe and passing its ID.
 * CalcEvent on the tribe's fortune first decides whether it happens.
 */
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class ChiefSeekerTrigger : SpecialEventTrigger
    {
        public ChiefSeekerTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager) { }

        protected override void OnWork()
        {
            string key = "ChiefSeeker";
            EventCalc calc = CalcEvent(key, _tribe_info.Fortune.Value);
            if (calc == null)
            {
                return;
            }

            // A talent from outside joins: age, field and talent are drawn as for a figure won
            // from another tribe. The handler refreshes the head count.
            RandomFigure1 random1 = GetRandomFigure1();
            RandomFigure2 random2 = GetRandomFigure2();
            RandomFigure3 random3 = GetRandomFigure3();
            // If any of the three draws returns null, nothing is added and no event is raised.
            if (random1 == null || random2 == null || random3 == null)
            {
                return;
            }
            ConfManager conf = ConfManager.Instance;
            // The birth year is CurrentYear minus the drawn age: age 20 in year 50 gives 30.
            // Talent is drawn from down_talent to up_talent inclusive, because Random's upper
            // bound is exclusive.
            FigureData figure = _tribe_info.FigureInfo.AddFigure(
                _tribe_info.TimeManager.CurrentYear - random1.age, conf.RandPeopleSex(2),
                (int)FigureKind.People, random2.field, conf.Random(random3.down_talent, random3.up_talent + 1));

            EventInfo info = _event_manager.AllocEvent();
            info._name = key;
            info._args["id"] = figure.ID;
            _event_manager.AppendEvent(info);
        }
    }
}
