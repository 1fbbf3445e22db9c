/*
 * Resolves a special event choice in two steps: RandomBack picks a weighted outcome for the
 * popup's key and the chosen handle, and HandleBack applies that outcome to Fortune, Repute and
 * Cimpact and adds its temporary effects for a drawn number of days.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class SpecialEventHandler : CommonHandler
    {
        public SpecialEventHandler(TribeInfo tribe, PopupControl control, IEventManager manager)
            : base(tribe, control, manager) {}

        protected int HandleBack(EventBack conf)
        {
            if (conf == null)
            {
                return 0;
            }

            _tribe_info.Fortune.Change(conf.fortune);
            _tribe_info.Repute.Change(conf.tribe_repute);
            _tribe_info.Cimpact.Change(conf.chief_impact);

            // A negative draw is replaced by the remaining days from TimeManager, and the returned
            // count is the duration given to every effect.
            int count = ConfManager.Instance.Random(conf.down_days, conf.up_days + 1);
            if (count < 0)
            {
                count = _tribe_info.TimeManager.GetSurplusDay();
            }

            foreach(KeyValuePair<int, float> pair in conf.effects)
            {
                _tribe_info.TempInfo.AddTemp(conf.effect_field, count, pair.Key, pair.Value);
            }

            return count;
        }

        protected EventBack RandomBack(int handle)
        {
            ConfManager conf = ConfManager.Instance;

            if (!conf.EventBacks.ContainsKey(_popup_info.key))
            {
                return null;
            }
            Dictionary<int, List<EventBack>> dict = conf.EventBacks[_popup_info.key];

            if (!dict.ContainsKey(handle))
            {
                return null;
            }
            List<EventBack> list = dict[handle];

            // Weights are spent in list order: with weights 50 and 30, a roll of 70 picks the
            // second entry, while 90 falls through and returns null.
            int weight = conf.Random(0, 100);
            foreach(EventBack back in list)
            {
                if (weight < back.weight)
                {
                    return back;
                }
                weight -= back.weight;
            }

            return null;
        }
    }
}
