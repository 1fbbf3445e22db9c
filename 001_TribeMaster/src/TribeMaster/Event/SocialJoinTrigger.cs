/*
 * Raises at most one "SocialJoin" event for a weaker neighbour. The first entry that passes
 * CanSocial(true, true), gets a CalcEvent row for its Relation, and sits at least other_limit
 * levels below this tribe's level is chosen. Levels come from GetTribeLevel, using TotalCount for
 * this tribe and Count for the other. HandleData is applied to the chosen entry, and the event
 * carries its ID.
 */
namespace TribeMaster.Event
{
    public class SocialJoinTrigger : SocialEventTrigger
    {
        public SocialJoinTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            int level = 0;
            TribeMaster.Conf.SocialCalc calc;
            string key = "SocialJoin";
            TribeMaster.Conf.ConfManager conf_manager = TribeMaster.Conf.ConfManager.Instance;
            int current_year = _tribe_info.TimeManager.CurrentYear;
            // The own level is computed once, since the scan does not change TotalCount.
            int self_level = conf_manager.GetTribeLevel(_tribe_info.TotalCount).level;
            foreach (TribeMaster.Data.SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (CanSocial(data, true, true) == false)
                {
                    continue;
                }
                calc = CalcEvent(key, data.Relation);
                if (calc == null)
                {
                    continue;
                }
                level = conf_manager.GetTribeLevel(data.Count).level;
                // Example: self level 4, other level 1, other_limit 2 gives 3 >= 2, so the entry
                // joins. With other level 3 the difference is 1 and the entry is skipped.
                if (self_level - level >= calc.other_limit)
                {
                    HandleData(data, calc);
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = key;
                    info._args["id"] = data.ID;
                    _event_manager.AppendEvent(info);
                    // The return stops the scan after the first event.
                    return;
                }
            }
        }
    }
}
