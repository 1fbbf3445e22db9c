/*
 * Raises at most one "SocialSeekM" event naming a goods id. The first entry that passes
 * CanSocial(true, false) and gets a CalcEvent row for its Relation draws a goods id with
 * RandomGoods, using the row's other_limit. HandleData is applied and the event appended only when
 * that id is positive. Otherwise the scan moves on and draws again for the next entry.
 */
namespace TribeMaster.Event
{
    public class SocialSeekMTrigger : SocialEventTrigger
    {
        public SocialSeekMTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            int goods_id;
            TribeMaster.Conf.SocialCalc calc;
            string key = "SocialSeekM";
            TribeMaster.Conf.ConfManager conf_manager = TribeMaster.Conf.ConfManager.Instance;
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
                // This overload takes the row's other_limit as its first argument, unlike the
                // single-flag RandomGoods calls in the give, exsort and swap triggers. Levels play
                // no part in this trigger.
                goods_id = RandomGoods(calc.other_limit, true);
                if (goods_id > 0)
                {
                    HandleData(data, calc);
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = key;
                    info._args["id"] = data.ID;
                    info._args["goods_id"] = goods_id;
                    _event_manager.AppendEvent(info);
                    return;
                }
            }
        }
    }
}
