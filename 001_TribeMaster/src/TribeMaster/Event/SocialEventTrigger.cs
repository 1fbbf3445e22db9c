using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    /// <summary>
    /// Base of the Social* triggers: the checks and rolls they share on neighbouring tribes.
    /// </summary>
    public abstract class SocialEventTrigger : CommonTrigger
    {
        public SocialEventTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager) { }

        /// <summary>
        /// A dead tribe never qualifies. action: it must not have acted yet this year (actions are
        /// reset yearly). count: it must still have members.
        /// </summary>
        protected bool CanSocial(SocialData data, bool action, bool count)
        {
            if (data.Status == 0)
            {
                return false;
            }
            if (action && !data.CanAction())
            {
                return false;
            }
            if (count && data.Count <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The rows are those of the event's social_item id. As in SpecialEventTrigger, only the
        /// first band holding the value is rolled.
        /// </summary>
        protected SocialCalc CalcEvent(string key, int value)
        {
            ConfManager conf = ConfManager.Instance;

            if (!conf.SocialItems.ContainsKey(key) || !conf.SocialCalcs.ContainsKey(conf.SocialItems[key].id))
            {
                return null;
            }

            foreach (SocialCalc calc in conf.SocialCalcs[conf.SocialItems[key].id])
            {
                if (value >= calc.down_limit && value <= calc.up_limit)
                {
                    if (conf.Random(0, 100) < calc.rate)
                    {
                        return calc;
                    }
                    break;
                }
            }

            return null;
        }

        protected SocialHelp CalcHelp(int id, int repute)
        {
            return EventRandom.RandomHelp(id, repute);
        }

        /// <summary>
        /// The acting tribe spends its action for the year and its repute moves by calc.repute.
        /// </summary>
        protected void HandleData(SocialData data, SocialCalc calc)
        {
            data.AddAction();
            data.Repute += calc.repute;
        }

        /// <summary>
        /// A helper's repute and relation move by the help row, as in SocialAttackHandler.
        /// </summary>
        protected void HandleData(SocialData data, SocialHelp help)
        {
            data.Repute += help.repute;
            data.ChangeRelation(help.relation);
        }

        /// <summary>
        /// A roll of 100 over the rows of the ordeal for the tribe level of count, so rows summing
        /// below 100 can give null.
        /// </summary>
        protected OrdealSocial RandomOrdeal(int ordeal_id, int count)
        {
            ConfManager conf = ConfManager.Instance;

            int level = conf.GetTribeLevel(count).level;
            if (!conf.OrdealSocials.ContainsKey(ordeal_id) || !conf.OrdealSocials[ordeal_id].ContainsKey(level))
            {
                return null;
            }

            int weight = conf.Random(0, 100);
            foreach (OrdealSocial social in conf.OrdealSocials[ordeal_id][level])
            {
                if (weight < social.weight)
                {
                    return social;
                }
                weight -= social.weight;
            }

            return null;
        }

        protected int RandomGoods(bool contain)
        {
            return RandomGoods(0, contain);
        }

        /// <summary>
        /// Id of a good whose social value is above limit, owned by the player's tribe (contain)
        /// or not; -1 when there is none.
        /// </summary>
        protected int RandomGoods(int limit, bool contain)
        {
            GoodsItem item = EventRandom.RandomGoods(_tribe_info, limit, contain);
            return item == null ? -1 : item.id;
        }

        protected int RandomTech(bool contain)
        {
            FieldTech item = EventRandom.RandomTech(_tribe_info, contain);
            return item == null ? -1 : item.id;
        }

        protected BehitItem RandomBehit()
        {
            return EventRandom.RandomBehit(_tribe_info, false);
        }

        protected BehitLoss RandomLoss(int count)
        {
            return EventRandom.RandomLoss(count, false);
        }
    }
}
