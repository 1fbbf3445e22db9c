/*
 * Picks random config rows from ConfManager.Instance for the event code, and returns null when
 * nothing qualifies or the roll misses. RandomHelp rolls a rate inside a value band. RandomGoods
 * and RandomTech draw evenly from a filtered id list. RandomBehit and RandomLoss walk a weighted
 * list, taking each weight off the roll until it fits one.
 */
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    /// <summary>
    /// Random picks shared by the event triggers and handlers.
    /// </summary>
    public static class EventRandom
    {
        public static SocialHelp RandomHelp(int id, int value)
        {
            ConfManager conf = ConfManager.Instance;
            // An id with no help rows gives null.
            if (!conf.SocialHelps.ContainsKey(id))
                return null;
            foreach (SocialHelp help in conf.SocialHelps[id])
            {
                // Only the first band that holds value is rolled. If its roll fails, the break
                // skips any later band that also holds value.
                if (value >= help.down_limit && value <= help.up_limit)
                {
                    if (conf.Random(0, 100) < help.rate)
                        return help;

                    break;
                }
            }
            return null;
        }

        /// <summary>
        /// contain: a random owned good whose social value is above limit. Otherwise: such a good
        /// the tribe lacks. Null when the pool is empty.
        /// </summary>
        public static GoodsItem RandomGoods(TribeInfo tribe, int limit, bool contain)
        {
            ConfManager conf = ConfManager.Instance;
            Dictionary<int, GoodsItem> conf_items = conf.GoodsItem1s;
            if (contain)
            {
                List<int> list = new List<int>();
                foreach (int id in tribe.GoodsInfo.GoodsSet)
                {
                    // Owned ids that are missing from the config table are skipped. The social
                    // value must be strictly above limit.
                    if (conf_items.ContainsKey(id) && conf_items[id].social > limit)
                        list.Add(id);
                }
                if (list.Count > 0)
                    return conf_items[list[conf.Random(0, list.Count)]];
                return null;
            }

            List<int> all_items = new List<int>();
            GoodsInfo goods_info = tribe.GoodsInfo;
            foreach (GoodsItem item in conf.GoodsItem1s.Values)
            {
                // The unowned branch scans every configured good and checks ownership with
                // IsExist, not GoodsSet.
                if (item.social > limit && !goods_info.IsExist(item.id))
                    all_items.Add(item.id);
            }

            if (all_items.Count > 0)
                return conf_items[all_items[conf.Random(0, all_items.Count)]];
            return null;
        }

        /// <summary>
        /// Same selection as RandomGoods with limit 0, applied to techs.
        /// </summary>
        public static FieldTech RandomTech(TribeInfo tribe, bool contain)
        {
            ConfManager conf = ConfManager.Instance;
            Dictionary<int, FieldTech> conf_items = conf.FieldTech1s;
            if (contain)
            {
                List<int> list = new List<int>();
                // Only learned techs, the keys of TechDict, are candidates, and their social value
                // must be above 0.
                foreach (int id in tribe.TechInfo.TechDict.Keys)
                {
                    if (conf_items.ContainsKey(id) && conf_items[id].social > 0)
                        list.Add(id);
                }
                if (list.Count > 0)
                    return conf_items[list[conf.Random(0, list.Count)]];
                return null;
            }

            List<int> all_items = new List<int>();
            TechInfo tech_info = tribe.TechInfo;
            foreach (FieldTech item in conf.FieldTech1s.Values)
            {
                if (item.social > 0 && !tech_info.IsExist(item.id))
                    all_items.Add(item.id);
            }

            if (all_items.Count > 0)
                return conf_items[all_items[conf.Random(0, all_items.Count)]];
            return null;
        }

        /// <summary>
        /// self: a hit on the player's tribe, by self_weight, skipping hits it already had.
        /// Otherwise a hit on a neighbour, by other_weight. Null when nothing is left.
        /// </summary>
        public static BehitItem RandomBehit(TribeInfo tribe, bool self)
        {
            int total = 0;

            ConfManager conf = ConfManager.Instance;

            List<BehitItem> list = new List<BehitItem>();
            foreach (BehitItem item in conf.BehitItems.Values)
            {
                int weight = self ? item.self_weight : item.other_weight;
                // Zero weights never enter the list. For self, hits already in the record are
                // skipped, so the player's tribe gets each hit at most once.
                if (weight > 0 && !(self && tribe.RecordInfo.ExistBehit(item.id)))
                {
                    list.Add(item);
                    total += weight;
                }
            }
            if (total == 0)
            {
                return null;
            }

            // Each weight is taken off the roll until the roll is smaller than one. With weights 2
            // and 3 (total 5), a roll of 3 passes the first (3 ≥ 2), becomes 1 and picks the
            // second.
            int value = conf.Random(0, total);
            foreach (BehitItem item in list)
            {
                int weight = self ? item.self_weight : item.other_weight;
                if (value < weight)
                {
                    return item;
                }
                value -= weight;
            }

            return null;
        }

        /// <summary>
        /// Loss band for a tribe of count members, by self_weight for the player's tribe and
        /// other_weight for a neighbour.
        /// </summary>
        public static BehitLoss RandomLoss(int count, bool self)
        {
            ConfManager conf = ConfManager.Instance;

            // Loss rows are keyed by the tribe level for count members, and a level with no rows
            // gives null.
            int level = conf.GetTribeLevel(count).level;

            if (!conf.BehitLosss.ContainsKey(level))
            {
                return null;
            }

            // The roll is out of 100, not out of the weight sum. With slices 60 and 30, a roll of
            // 95 passes both (95−60=35, and 35 ≥ 30) and gives null.
            int weight = conf.Random(0, 100);
            foreach (BehitLoss loss in conf.BehitLosss[level])
            {
                int slice = self ? loss.self_weight : loss.other_weight;
                if (weight < slice)
                {
                    return loss;
                }
                weight -= slice;
            }

            return null;
        }
    }
}
