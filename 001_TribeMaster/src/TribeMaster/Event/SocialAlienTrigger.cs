/*
 * Kills part of one eligible social group while the tribe's started ordeal has the Alien ending
 * type, then queues a "SocialAlien" event with the group id, the death count and a formatted
 * description. Any failed step returns quietly: no ordeal or another ending, a failed social_death
 * roll, no group passing CanSocial, no matching OrdealSocial, or zero deaths.
 */
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;
using TribeMaster.Event;

namespace TribeMaster.Event
{
    public class SocialAlienTrigger : SocialEventTrigger
    {
        public SocialAlienTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager)
        { }

        protected override void OnWork()
        {
            ConfManager conf = ConfManager.Instance;

            OrdealItem item = _tribe_info.OrdealInfo.GetStartOrdeal();
            if (item == null || item.ending_type != (int)EndingType.Alien)
            {
                return;
            }

            // social_death acts as a percent chance; with 30, a roll of 45 ends here.
            if (item.social_death <= conf.Random(0, 100))
            {
                return;
            }

            List<SocialData> socials = new List<SocialData>();
            foreach (SocialData social in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (!CanSocial(social, true, true))
                {
                    continue;
                }
                socials.Add(social);
            }
            if (socials.Count == 0)
            {
                return;
            }
            SocialData data = socials[conf.Random(0, socials.Count)];
            OrdealSocial ordeal = RandomOrdeal(item.id, data.Count);
            if (ordeal == null)
            {
                return;
            }

            // A group of 7 and a draw of 10 give 70/100 = 0, so nothing is recorded or queued.
            int count = data.Count * conf.Random(ordeal.death_down, ordeal.death_up + 1) / 100;
            if (count == 0)
            {
                return;
            }

            data.AddAction();

            EventInfo info = _event_manager.AllocEvent();
            info._name = "SocialAlien";
            info._args["id"] = data.ID;
            info._args["count"] = count;
            info._args["desc"] = string.Format(ordeal.death_desc, count);
            _event_manager.AppendEvent(info);
        }
    }
}
