/*
 * Raises at most one "SocialGive" event, in which this tribe gives an asset to a weaker neighbour.
 * The first entry that passes CanSocial(true, false), gets a CalcEvent row for its Relation, and
 * is at least other_limit levels below this tribe draws an asset type by give_weight. It then
 * draws an id from RandomGoods(false) or RandomTech(false). HandleData is applied and the event
 * appended only when the id is positive. Otherwise later entries get their own draws.
 */
namespace TribeMaster.Event
{
    public class SocialGiveTrigger : SocialEventTrigger
    {
        public SocialGiveTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            int level = 0;
            TribeMaster.Conf.SocialCalc calc;
            string key = "SocialGive";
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
                // The level difference is taken the other way from the exsort trigger. Example:
                // self level 5 and other level 2 with other_limit 3 gives 3 >= 3, so the gift is
                // attempted.
                if (self_level - level >= calc.other_limit)
                {
                    int type = RandomAssetType();
                    int id = RandomAssetID(type);
                    // HandleData runs only after a usable asset is found, so a failed draw leaves
                    // the entry untouched.
                    if (id > 0)
                    {
                        HandleData(data, calc);
                        EventInfo info = _event_manager.AllocEvent();
                        info._name = key;
                        info._args["id"] = data.ID;
                        info._args["give_type"] = type;
                        info._args["give_id"] = id;
                        _event_manager.AppendEvent(info);
                        return;
                    }
                }
            }
        }

        private int RandomAssetType()
        {
            // The same cumulative draw as the exsort trigger, using give_weight. Weights summing
            // to less than 100 let some rolls return -1 and produce no event.
            int value = TribeMaster.Conf.ConfManager.Instance.Random(0, 100);
            foreach (TribeMaster.Conf.SocialAsset asset in TribeMaster.Conf.ConfManager.Instance.SocialAssets.Values)
            {
                if (value < asset.give_weight)
                {
                    return asset.type;
                }
                value -= asset.give_weight;
            }
            return -1;
        }

        /// <summary>
        /// Maps the asset type to an id drawn with the false flag. Any type other than Goods or
        /// Tech, including the -1 from a failed type draw, yields -1.
        /// </summary>
        private int RandomAssetID(int type)
        {
            switch ((TribeMaster.Conf.AssetType)type)
            {
                case TribeMaster.Conf.AssetType.Goods: return RandomGoods(false);
                case TribeMaster.Conf.AssetType.Tech: return RandomTech(false);
            }
            return -1;
        }
    }
}
