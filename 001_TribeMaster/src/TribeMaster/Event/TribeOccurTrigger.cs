/*
 * Spawns a new neighbouring tribe at a fixed yearly interval. It runs in years divisible by the
 * TribeOccurYear setting, and only when the fortune level has a RandomTribe1s entry. Then every
 * tribe level not barred by the current warned ordeal enters a weighted draw. The chosen level is
 * added through SocialInfo.AddSocial with a rolled reputation, and a "TribeOccur" event carrying
 * its ID is posted. Unlike the search trigger, it neither checks nor charges search capacity.
 */
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class TribeOccurTrigger : CommonTrigger
    {
        public TribeOccurTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager){}

        protected override void OnWork()
        {
            ConfManager conf = ConfManager.Instance;
            // Example: with TribeOccurYear 5, only years that are multiples of 5, such as 10 or
            // 15, pass.
            if (_tribe_info.TimeManager.CurrentYear % conf.GlobalInfos["TribeOccurYear"] != 0)
                return;
            int fortune = _tribe_info.Fortune.Value;
            TribeFortune conf_fortune = conf.GetTribeFortune(fortune);
            
            if (!conf.RandomTribe1s.ContainsKey(conf_fortune.level))
                return;
            
            int total_weight = 0;
            SocialInfo social_info = _tribe_info.SocialInfo;
            List<TribeLevel> list_selected = new List<TribeLevel>();
            OrdealTime ordeal_time = GetOrdealTime();
            foreach (TribeLevel level in conf.TribeLevels.Values)
            {
                if (ordeal_time != null && ordeal_time.limit_tribe.Contains(level.level))
                {
                    continue;
                }
                list_selected.Add(level);
                total_weight += level.weight;
            }

            if (total_weight == 0)
                return;
            // Weighted pick over all eligible levels: with weights 2, 3 and 5, rand 6 skips the
            // first two (6-2=4, then 4-3=1) and picks the third.
            int rand = conf.Random(0, total_weight);
            foreach (TribeLevel level in list_selected)
            {
                if (rand < level.weight)
                {
                    SocialData data = social_info.AddSocial(level.level, RandomRepute(conf_fortune.level));
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = "TribeOccur";
                    info._args["id"] = data.ID;
                    _event_manager.AppendEvent(info);
                    return;
                }
                rand -= level.weight;
            }
        }
        
        private OrdealTime GetOrdealTime()
        {
            // The ordeal currently in warning decides, through its index into OrdealTimes, which
            // levels are left out of the draw.
            OrdealItem ordeal_item = _tribe_info.OrdealInfo.GetWarnOrdeal();
            if ( ordeal_item == null)
                return null;
            return ConfManager.Instance.OrdealTimes[ordeal_item.index];
        }

        /// <summary>
        /// Returns 0 reputation when no RandomTribe1 entry is found; otherwise returns a value from
        /// down_repute up to the up_repute + 1 bound.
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
