/*
 * Kills part of one randomly chosen eligible social group while the tribe's started ordeal has the
 * BEAST death type, then queues a "SocialBeast" event with the group id, the death count and a
 * description formatted with that count. Every failed step returns without changing anything: no
 * ordeal or another death type, a failed social_death roll, no group passing CanSocial, no
 * OrdealSocial, or zero deaths.
 */
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;
using TribeMaster.Event;

namespace TribeMaster.Event
{
    public class SocialBeastTrigger : SocialEventTrigger
    {
        public SocialBeastTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager)
        { }

        protected override void OnWork()
        {
            ConfManager conf = ConfManager.Instance;

            OrdealItem item = _tribe_info.OrdealInfo.GetStartOrdeal();
            if (item == null || item.death_type != (int)OrdealDeathType.BEAST)
            {
                return;
            }

            // The event goes on only when the roll is below social_death; with 30, a roll of 30 or
            // more stops it.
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

            // The count truncates, so small groups can round to zero: 7 members with a draw of 10
            // give 0.
            int count = data.Count * conf.Random(ordeal.death_down, ordeal.death_up + 1) / 100;
            if (count == 0)
            {
                return;
            }

            data.AddAction();

            EventInfo info = _event_manager.AllocEvent();
            info._name = "SocialBeast";
            info._args["id"] = data.ID;
            info._args["count"] = count;
            info._args["desc"] = string.Format(ordeal.death_desc, count);
            _event_manager.AppendEvent(info);
        }
    }
}
