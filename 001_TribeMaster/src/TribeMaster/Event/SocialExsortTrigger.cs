/*
 * Raises at most one "SocialExsort" event, in which a stronger neighbour demands an asset from
 * this tribe. The first entry that passes CanSocial(true, false), gets a CalcEvent row for its
 * Relation, and outranks this tribe by at least other_limit levels draws an asset type by
 * exsort_weight. It then draws an id from RandomGoods(true) or RandomTech(true). HandleData and
 * the event happen only when that id is positive.
 */
namespace TribeMaster.Event
{
    public class SocialExsortTrigger : SocialEventTrigger
    {
        public SocialExsortTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            int level = 0;
            TribeMaster.Conf.SocialCalc calc;
            string key = "SocialExsort";
            TribeMaster.Conf.ConfManager conf_manager = TribeMaster.Conf.ConfManager.Instance;
            int self_level = conf_manager.GetTribeLevel(_tribe_info.TotalCount).level;
            foreach (TribeMaster.Data.SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (CanSocial(data, true, false) == false)
                {
                    continue;
                }
                calc = CalcEvent(key, data.Relation);
                if (calc == null)
                {
                    continue;
                }
                level = conf_manager.GetTribeLevel(data.Count).level;
                // Example: self level 1, other level 4, other_limit 2 gives 3 >= 2, so a demand is
                // attempted.
                if (level - self_level >= calc.other_limit)
                {
                    int type = RandomAssetType();
                    int id = RandomAssetID(type);
                    // A non-positive id lets the loop go on to later entries, and each of them
                    // rolls the type and id again.
                    if (id > 0)
                    {
                        HandleData(data, calc);
                        EventInfo info = _event_manager.AllocEvent();
                        info._name = key;
                        info._args["id"] = data.ID;
                        info._args["export_type"] = type;
                        info._args["export_id"] = id;
                        _event_manager.AppendEvent(info);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// A roll in 0..99 is checked against cumulative exsort_weight in SocialAssets order. For
        /// example, weights 40 and 60 with a roll of 55 pass the first (55 &gt;= 40), leave 15, and
        /// pick the second type. If the weights sum below 100, high rolls return -1.
        /// </summary>
        private int RandomAssetType()
        {
            int value = TribeMaster.Conf.ConfManager.Instance.Random(0, 100);
            foreach (TribeMaster.Conf.SocialAsset asset in TribeMaster.Conf.ConfManager.Instance.SocialAssets.Values)
            {
                if (value < asset.exsort_weight)
                {
                    return asset.type;
                }
                value -= asset.exsort_weight;
            }
            return -1;
        }

        /// <summary>
        /// Maps the asset type to an id drawn with the true flag. Any type other than Goods or
        /// Tech, including -1, yields -1.
        /// </summary>
        private int RandomAssetID(int type)
        {
            switch ((TribeMaster.Conf.AssetType)type)
            {
                case TribeMaster.Conf.AssetType.Goods: return RandomGoods(true);
                case TribeMaster.Conf.AssetType.Tech: return RandomTech(true);
            }
            return -1;
        }
    }
}
