/*
 * Raises at most one "SocialSwap" event, in which this tribe trades an asset with a stronger
 * neighbour. The first entry that passes CanSocial(true, false), gets a CalcEvent row for its
 * Relation, and outranks this tribe by at least other_limit levels draws one asset type by
 * swap_weight. It then draws two ids of that type: a supply id with the false flag and an obtain
 * id with the true flag. The event is sent only when both ids are positive.
 */
namespace TribeMaster.Event
{
    public class SocialSwapTrigger : SocialEventTrigger
    {
        public SocialSwapTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            int level = 0;
            TribeMaster.Conf.SocialCalc calc;
            string key = "SocialSwap";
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
                if (level - self_level >= calc.other_limit)
                {
                    int type = RandomAssetType();
                    int supply_id = RandomSupplyID(type);
                    int obtain_id = RandomObtainID(type);
                    // Both ids must be usable. If either draw fails, HandleData is skipped and the
                    // next entry rolls again.
                    if (supply_id > 0 && obtain_id > 0)
                    {
                        HandleData(data, calc);
                        EventInfo info = _event_manager.AllocEvent();
                        info._name = key;
                        info._args["id"] = data.ID;
                        info._args["swap_type"] = type;
                        info._args["supply_id"] = supply_id;
                        info._args["obtain_id"] = obtain_id;
                        _event_manager.AppendEvent(info);
                        return;
                    }
                }
            }
        }

        private int RandomAssetType()
        {
            // A roll in 0..99 is checked against cumulative swap_weight in SocialAssets order.
            // For example, weights 30 and 70 with a roll of 45 pick the second type. An unknown
            // type makes both pickers return -1.
            int value = TribeMaster.Conf.ConfManager.Instance.Random(0, 100);
            foreach (TribeMaster.Conf.SocialAsset asset in TribeMaster.Conf.ConfManager.Instance.SocialAssets.Values)
            {
                if (value < asset.swap_weight)
                {
                    return asset.type;
                }
                value -= asset.swap_weight;
            }
            return -1;
        }

        /// <summary>
        /// Uses the false flag, as the give trigger does.
        /// </summary>
        private int RandomSupplyID(int type)
        {
            switch ((TribeMaster.Conf.AssetType)type)
            {
                case TribeMaster.Conf.AssetType.Goods: return RandomGoods(false);
                case TribeMaster.Conf.AssetType.Tech: return RandomTech(false);
            }
            return -1;
        }

        /// <summary>
        /// Uses the true flag, as the exsort trigger does. Both ids come from the same type, so a
        /// swap never mixes goods with tech.
        /// </summary>
        private int RandomObtainID(int type)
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
