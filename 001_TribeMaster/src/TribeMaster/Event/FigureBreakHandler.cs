/*
 * Reports that a figure broke down in its field, with a per-field limit on how often this popup
 * appears. OnCheck decides whether to show the popup and counts each shown popup on the field.
 * OnHandle shows the figure and field names and logs the record. When the popup is suppressed,
 * OnCheck logs the same record itself, so the record is written once either way.
 */
using LitJson;
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class FigureBreakHandler : CommonHandler
    {
        public FigureBreakHandler(TribeInfo tribe, PopupControl control, IEventManager manager)
            : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["FigureBreak"];
        }

        protected override bool OnCheck(EventInfo info)
        {
            int id = int.Parse(info._args["id"].ToString());
            FigureData figure = _tribe_info.FigureInfo.GetFigure(id);
            // Past the field's notify limit, the break is only recorded and no popup is shown;
            // otherwise the count goes up and the popup is allowed. A figure that is gone shows
            // nothing.
            if (figure != null)
            {
                AllocData field = _tribe_info.AllocInfo.GetAlloc(figure.Fieldt);
                FieldItem conf = ConfManager.Instance.FieldItems[figure.Fieldt];
                // Example: with notify_limit 2, the first two breaks pass and raise Notify to 1
                // and then 2. The third break meets 2 <= 2, so it is only recorded.
                if (conf.notify_limit <= field.Notify)
                {
                    _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, figure.Name, conf.name), true);
                    return false;
                }
                ++field.Notify;
            }
            return figure != null;
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            // This relies on OnCheck having found the figure. If the figure is gone, GetFigure's
            // result is used without a check and Fieldt would throw.
            FigureData figure = _tribe_info.FigureInfo.GetFigure(id);
            FieldItem field = ConfManager.Instance.FieldItems[figure.Fieldt];
            _popup_control.SetContent(string.Format(_popup_info.content, figure.Name, field.name))
                .AddButton(_popup_info.first, OnClick)
                .SetClose(OnClick, 5)
                .FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, figure.Name, field.name), true);
        }
    }
}
