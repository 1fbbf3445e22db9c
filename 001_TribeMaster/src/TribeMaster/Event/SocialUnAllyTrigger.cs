/*
 * Raises at most one "SocialUnAlly" event, ending an alliance. The first allied entry that passes
 * CanSocial(true, false) and gets a CalcEvent row keyed by "SocialUnAlly" and its Relation is
 * chosen. HandleData is applied to it, and the event carries its ID. The scan stops at that first
 * match, so dictionary order decides which alliance breaks.
 */
namespace TribeMaster.Event
{
    public class SocialUnAllyTrigger : SocialEventTrigger
    {
        public SocialUnAllyTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            TribeMaster.Conf.SocialCalc calc;
            string key = "SocialUnAlly";
            TribeMaster.Conf.ConfManager conf_manager = TribeMaster.Conf.ConfManager.Instance;
            foreach (TribeMaster.Data.SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                // Any nonzero IsAlly counts as allied here, which mirrors the ally trigger's skip
                // of positive values.
                if (data.IsAlly == 0)
                {
                    continue;
                }
                if (CanSocial(data, true, false) == false)
                {
                    continue;
                }
                // A null row means the config gives no break-up for this Relation, and the entry
                // is left as it is.
                calc = CalcEvent(key, data.Relation);
                if (calc == null)
                {
                    continue;
                }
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
