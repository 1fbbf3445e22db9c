/*
 * Finds a new neighbouring tribe when the tribe's search capacity allows it. OnWork first checks
 * search growth, the fortune config entry and unspent capacity. It then walks the configured tribe
 * levels. The first level whose next find is already guaranteed is added at once; otherwise the
 * eligible levels go into a weighted draw. A successful find records the social through
 * SocialInfo.AddSocial, charges tribe_search to UseSearch and posts a "SearchTribe" event carrying
 * the new social's ID.
 */
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class SearchTribeTrigger : CommonTrigger
    {
        public SearchTribeTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager){}

        protected override void OnWork()
        {
            if (_tribe_info.GetSearchGrow() == 0)
                return;
            ConfManager conf = ConfManager.Instance;
            int fortune = _tribe_info.Fortune.Value;
            TribeFortune conf_fortune = conf.GetTribeFortune(fortune);
            
            // With no RandomTribe1s entry for this fortune level, no find is made at all, even
            // though the reputation roll itself would fall back to 0.
            if (!conf.RandomTribe1s.ContainsKey(conf_fortune.level))
                return;
            
            SocialInfo social_info = _tribe_info.SocialInfo;
            float capacity = _tribe_info.Search.Value;
            // Capacity still unspent. Each find costs tribe_search, which is added to UseSearch on
            // success.
            float left_search = capacity - social_info.UseSearch;
            int tribe_search = conf_fortune.tribe_search;

            // Example: capacity 10, UseSearch 6 and tribe_search 5 leave 4 unspent, so the search
            // stops here.
            if (left_search < tribe_search)
                return;
            int count = 0;
            int total_weight = 0;
            List<TribeLevel> list_selected = new List<TribeLevel>();
            OrdealTime ordeal_time = GetOrdealTime();
            // The order of TribeLevels.Values matters, because the first level that passes the
            // guaranteed-find test below wins before any later level is looked at. Levels barred
            // by the current warned ordeal are skipped.
            foreach (TribeLevel level in conf.TribeLevels.Values)
            {
                if (ordeal_time != null && ordeal_time.limit_tribe.Contains(level.level))
                {
                    continue;
                }
                count = social_info.LevelCount(level.level);
                // A find is guaranteed when the total capacity, not the unspent remainder, covers
                // least_find for one more tribe of this level. Example: least_find 4 with one
                // existing tribe and capacity 10 gives 2*4=8 <= 10, so the tribe is added without
                // a draw.
                if ((count + 1) * level.least_find <= capacity)
                {
                    SocialData data = social_info.AddSocial(level.level, RandomRepute(conf_fortune.level));
                    social_info.UseSearch += tribe_search;
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = "SearchTribe";
                    info._args["id"] = data.ID;
                    _event_manager.AppendEvent(info);
                    return;
                }
                // Otherwise the level only becomes a draw candidate while existing tribes times
                // most_find stays within capacity. With most_find 6 and two tribes, 12 > 10 leaves
                // it out.
                if (count * level.most_find <= capacity)
                {
                    list_selected.Add(level);
                    total_weight += level.weight;
                }
            }

            // With no candidates there is no find, and the draw is never taken over an empty
            // range.
            if (total_weight == 0)
                return;
            // Cumulative weighted pick: with weights 3 and 5, rand 4 skips the first (4 >= 3),
            // leaves rand 1 and picks the second.
            int rand = conf.Random(0, total_weight);
            foreach (TribeLevel level in list_selected)
            {
                if (rand < level.weight)
                {
                    SocialData data = social_info.AddSocial(level.level, RandomRepute(conf_fortune.level));
                    social_info.UseSearch += tribe_search;
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = "SearchTribe";
                    info._args["id"] = data.ID;
                    _event_manager.AppendEvent(info);
                    return;
                }
                rand -= level.weight;
            }
        }

        private OrdealTime GetOrdealTime()
        {
            // The warned ordeal's index selects the OrdealTimes entry whose limit_tribe lists the
            // levels that must not be found.
            OrdealItem ordeal_item = _tribe_info.OrdealInfo.GetWarnOrdeal();
            if ( ordeal_item == null)
                return null;
            return ConfManager.Instance.OrdealTimes[ordeal_item.index];
        }
        
        /// <summary>
        /// Reputation for the new tribe is drawn between down_repute and up_repute + 1 of the
        /// RandomTribe1 entry, or is 0 when there is no entry.
        /// </summary>
        private int RandomRepute(int fortune_level)
        {
            RandomTribe1 random = GetRandomTribe1();
            if (random == null)
                return 0;
            return ConfManager.Instance.Random(random.down_repute, random.up_repute + 1);
        }
    }
}
