/*
 * Gives special event triggers a shared chance check: CalcEvent finds the configured bands for an
 * event name and rolls against the first band containing the given value.
 */
using DG.Tweening;
using System;
using TribeMaster.Conf;
using TribeMaster.Data;
using TribeMaster.Event;

namespace TribeMaster.Event
{
    public class SpecialEventTrigger : CommonTrigger
    {
        public SpecialEventTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager) { }

        protected EventCalc CalcEvent(string name, int value)
        {
            ConfManager conf = ConfManager.Instance;

            if (!conf.EventCalcs.ContainsKey(name))
            {
                return null;
            }

            foreach (EventCalc calc in conf.EventCalcs[name])
            {
                if (value >= calc.down_limit && value <= calc.up_limit)
                {
                    int rate = conf.Random(0, 100);
                    if (rate < calc.rate)
                    {
                        return calc;
                    }
                    // Only the first matching band is tried: value 40 in band 30 to 50 with rate
                    // 20 fires on roll 10 and returns null on roll 60.
                    break;
                }
            }

            return null;
        }
    }
}
