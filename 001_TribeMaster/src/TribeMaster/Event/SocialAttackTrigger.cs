/*
 * Raises at most one "SocialAttack" event, in which a stronger neighbour attacks this tribe.
 * Levels come from GetTribeLevel: this tribe's level uses TotalCount and the other's uses its
 * Count. The first entry that passes CanSocial(true, true), gets a CalcEvent row for its Relation,
 * and outranks this tribe by at least other_limit levels is marked with HandleData and reported by
 * its ID.
 */
namespace TribeMaster.Event
{
    public class SocialAttackTrigger : SocialEventTrigger
    {
        public SocialAttackTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            TribeMaster.Conf.SocialCalc calc;
            string key = "SocialAttack";
            TribeMaster.Conf.ConfManager conf_manager = TribeMaster.Conf.ConfManager.Instance;
            int level = 0;
            // The own level is computed once before the loop, since TotalCount does not change
            // during the scan.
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
                // Example: with self level 2, other level 5 and other_limit 3, 5 - 2 = 3 >= 3
                // fires; with other level 4 it does not.
                if (level - self_level >= calc.other_limit)
                {
                    HandleData(data, calc);
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = key;
                    info._args["attack_id"] = data.ID;
                    _event_manager.AppendEvent(info);
                    return;
                }
            }
        }
    }
}
