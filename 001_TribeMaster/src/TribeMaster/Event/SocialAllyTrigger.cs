/*
 * Raises at most one "SocialAlly" event per run. It offers an alliance to the first social entry
 * that is not yet allied, passes CanSocial(true, false), and gets a config row from CalcEvent
 * keyed by "SocialAlly" and its Relation. The entries are scanned in dictionary enumeration order,
 * and that order decides which one wins. HandleData is applied to the chosen entry before the
 * event carrying its ID is appended.
 */
namespace TribeMaster.Event
{
    public class SocialAllyTrigger : SocialEventTrigger
    {
        public SocialAllyTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            TribeMaster.Conf.SocialCalc calc;
            string key = "SocialAlly";
            TribeMaster.Conf.ConfManager conf_manager = TribeMaster.Conf.ConfManager.Instance;
            foreach (TribeMaster.Data.SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                // A positive IsAlly marks an entry that is already allied, so only non-allied
                // entries can be offered an alliance.
                if (data.IsAlly > 0)
                {
                    continue;
                }
                if (CanSocial(data, true, false) == false)
                {
                    continue;
                }
                // A null row means the config gives no event for this Relation value, and the next
                // entry is tried.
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
                // The return stops the scan after the first event, so later entries wait for a
                // later run.
                return;
            }
        }
    }
}
