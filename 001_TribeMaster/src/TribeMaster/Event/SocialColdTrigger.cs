/*
 * During a starting ordeal whose death_type is COLD, this may kill part of one random eligible
 * social entry and raise a "SocialCold" event. The chance is social_death percent. The death count
 * is a random percentage of the target's Count, taken from the OrdealSocial row that RandomOrdeal
 * picks for the ordeal id and that Count. The target is marked with AddAction, and the event
 * carries its ID, the count and a formatted description.
 */
namespace TribeMaster.Event
{
    public class SocialColdTrigger : SocialEventTrigger
    {
        public SocialColdTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            TribeMaster.Conf.ConfManager conf_manager = TribeMaster.Conf.ConfManager.Instance;
            TribeMaster.Conf.OrdealItem ordeal = _tribe_info.OrdealInfo.GetStartOrdeal();
            if (ordeal == null || ordeal.death_type != (int)OrdealDeathType.COLD)
            {
                return;
            }
            // The roll is in 0..99, so the trigger continues only when roll < social_death.
            // Example: social_death 30 lets 30 of the 100 rolls through, and 0 blocks every roll.
            if (ordeal.social_death <= conf_manager.Random(0, 100))
            {
                return;
            }
            System.Collections.Generic.List<TribeMaster.Data.SocialData> list = new System.Collections.Generic.List<TribeMaster.Data.SocialData>();
            foreach (TribeMaster.Data.SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (CanSocial(data, true, true) == false)
                {
                    continue;
                }
                list.Add(data);
            }
            if (list.Count == 0)
            {
                return;
            }
            // The target is chosen uniformly from all entries that passed CanSocial, not just the
            // first one found.
            TribeMaster.Data.SocialData target = list[conf_manager.Random(0, list.Count)];
            TribeMaster.Conf.OrdealSocial social = RandomOrdeal(ordeal.id, target.Count);
            if (social == null)
            {
                return;
            }
            // The +1 makes death_up reachable. Example: Count 50 with a roll of 20 gives 10. Small
            // counts can truncate to 0, and the check below then drops the event.
            int value = target.Count * conf_manager.Random(social.death_down, social.death_up + 1) / 100;
            if (value == 0)
            {
                return;
            }
            target.AddAction();
            EventInfo info = _event_manager.AllocEvent();
            info._name = "SocialCold";
            info._args["id"] = target.ID;
            info._args["count"] = value;
            // The value fills a placeholder in death_desc through string.Format.
            info._args["desc"] = string.Format(social.death_desc, value);
            _event_manager.AppendEvent(info);
        }
    }
}
