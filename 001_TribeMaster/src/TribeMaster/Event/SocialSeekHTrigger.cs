/*
 * Raises at most one "SocialSeekH" event. The first entry that passes CanSocial(true, false) and
 * CanRelate(), gets a CalcEvent row for its Relation, and is no more than other_limit levels above
 * this tribe is marked with HandleData and reported by its ID. Unlike the attack and exsort
 * triggers, other_limit here is an upper bound on how far the other tribe may outrank this one.
 */
namespace TribeMaster.Event
{
    public class SocialSeekHTrigger : SocialEventTrigger
    {
        public SocialSeekHTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            int level = 0;
            TribeMaster.Conf.SocialCalc calc;
            string key = "SocialSeekH";
            TribeMaster.Conf.ConfManager conf_manager = TribeMaster.Conf.ConfManager.Instance;
            int self_level = conf_manager.GetTribeLevel(_tribe_info.TotalCount).level;
            foreach (TribeMaster.Data.SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (CanSocial(data, true, false) == false)
                {
                    continue;
                }
                // Entries for which CanRelate returns false are skipped before any config lookup.
                if (data.CanRelate() == false)
                {
                    continue;
                }
                calc = CalcEvent(key, data.Relation);
                if (calc == null)
                {
                    continue;
                }
                level = conf_manager.GetTribeLevel(data.Count).level;
                // Example: self level 4 with other_limit 2 accepts any other level up to 6. Weaker
                // tribes give a negative difference and always pass.
                if (level - self_level <= calc.other_limit)
                {
                    HandleData(data, calc);
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = key;
                    info._args["id"] = data.ID;
                    _event_manager.AppendEvent(info);
                    return;
                }
            }
        }
    }
}
