/*
 * Shows the goods item found on a search and logs a record naming it. The id argument indexes the
 * GoodsItem1s config, whose name and description fill the popup. The single button finishes
 * through OnClick.
 */
using LitJson;
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class SearchGoodsHandler : CommonHandler
    {
        public SearchGoodsHandler(TribeInfo tribe, PopupControl control, IEventManager manager)
            : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["SearchGoods"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            // An id with no entry in GoodsItem1s fails here, before anything is shown.
            GoodsItem item = ConfManager.Instance.GoodsItem1s[id];
            _popup_control.SetContent(string.Format(_popup_info.content, item.name, item.desc))
                .AddButton(_popup_info.first, OnClick)
                .FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, item.name), true);
        }
    }
}
