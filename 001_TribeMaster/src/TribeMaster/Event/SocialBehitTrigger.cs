/*
 * Picks a hit kind with RandomBehit and lets the first eligible social entry strike this tribe
 * with it. It then emits one of three events. "SocialBehitR" is sent when the entry's Relation
 * reaches resort_limit. Otherwise "SocialBehitH" is sent if another entry comes to help, or plain
 * "SocialBehit" if none does. Each event carries a loss count taken as a random percentage of the
 * entry's Count. HandleData is applied to the striking entry, and also to the helper when
 * RandomHelper finds one.
 */
namespace TribeMaster.Event
{
    public class SocialBehitTrigger : SocialEventTrigger
    {
        public SocialBehitTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            TribeMaster.Conf.SocialCalc calc;
            string key = "SocialBehit";
            TribeMaster.Conf.ConfManager conf_manager = TribeMaster.Conf.ConfManager.Instance;
            TribeMaster.Conf.BehitItem behit_item = RandomBehit();
            // If no hit kind is drawn, nothing is scanned and no event is raised.
            if (behit_item == null)
            {
                return;
            }
            foreach (TribeMaster.Data.SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (CanSocial(data, true, true) == false)
                {
                    continue;
                }
                // The config row is looked up with 0 in place of a Relation, so the choice does
                // not depend on the entry's own relation value.
                calc = CalcEvent(key, 0);
                if (calc == null)
                {
                    continue;
                }
                HandleData(data, calc);
                // The loss is drawn after HandleData and before the branch, so all three event
                // kinds report the same count.
                int loss = RandomLoss(data);
                // Relation is compared against resort_limit here, even though it was not used to
                // choose the row.
                if (data.Relation >= calc.resort_limit)
                {
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = "SocialBehitR";
                    info._args["id"] = data.ID;
                    info._args["hit_id"] = behit_item.id;
                    info._args["count"] = loss;
                    _event_manager.AppendEvent(info);
                }
                else
                {
                    TribeMaster.Data.SocialData help_item = RandomHelper(calc.id, data);
                    if (help_item == null)
                    {
                        EventInfo info = _event_manager.AllocEvent();
                        info._name = "SocialBehit";
                        info._args["id"] = data.ID;
                        info._args["hit_id"] = behit_item.id;
                        info._args["count"] = loss;
                        _event_manager.AppendEvent(info);
                    }
                    else
                    {
                        EventInfo info = _event_manager.AllocEvent();
                        info._name = "SocialBehitH";
                        info._args["id"] = data.ID;
                        info._args["hit_id"] = behit_item.id;
                        info._args["count"] = loss;
                        info._args["help_id"] = help_item.ID;
                        _event_manager.AppendEvent(info);
                    }
                }
                // Only one entry is handled per run, whichever branch was taken.
                return;
            }
        }

        /// <summary>
        /// Returns the first entry, other than the one that struck, that passes CanSocial(false,
        /// true) and gets a CalcHelp row for the calc id and its Repute. HandleData is applied to
        /// that entry before it is returned. Returns null when no entry qualifies.
        /// </summary>
        private TribeMaster.Data.SocialData RandomHelper(int id, TribeMaster.Data.SocialData behit_data)
        {
            TribeMaster.Conf.SocialHelp help;
            TribeMaster.Conf.ConfManager conf_manager = TribeMaster.Conf.ConfManager.Instance;
            foreach (TribeMaster.Data.SocialData help_item in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (help_item == behit_data)
                {
                    continue;
                }
                if (CanSocial(help_item, false, true) == false)
                {
                    continue;
                }
                help = CalcHelp(id, help_item.Repute);
                if (help == null)
                {
                    continue;
                }
                HandleData(help_item, help);
                return help_item;
            }
            return null;
        }

        private int RandomLoss(TribeMaster.Data.SocialData data)
        {
            // This calls the overload that takes a count. A null row gives a loss of 0.
            TribeMaster.Conf.BehitLoss loss = RandomLoss(data.Count);
            if (loss == null)
            {
                return 0;
            }
            // The +1 lets up_loss itself be drawn, since the upper bound is exclusive, as in the
            // list-index draws. Example: Count 200 with a roll of 7 gives 200 * 7 / 100 = 14.
            // Integer division truncates, so Count 10 with a roll of 5 gives 0.
            return data.Count * TribeMaster.Conf.ConfManager.Instance.Random(loss.down_loss, loss.up_loss + 1) / 100;
        }
    }
}
