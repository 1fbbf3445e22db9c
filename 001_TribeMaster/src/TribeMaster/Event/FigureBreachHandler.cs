/*
 * Announces that a figure has broken through in its field. It looks up the figure by the id in the
 * event arguments and shows its name and field. It logs a record at the moment the popup is shown.
 */
using UnityEngine;

using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    //人物突破
    public class FigureBreachHandler : CommonHandler
    {
        public FigureBreachHandler(TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["FigureBreach"];
        }
        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            FigureData data = _tribe_info.FigureInfo.GetFigure(id);
            FieldItem field = ConfManager.Instance.FieldItems[data.Fieldt];
            // Only the field name is shown here, unlike the death and birth popups, which also
            // show the field value.
            _popup_control.SetContent(string.Format(_popup_info.content, data.Name, field.name))
                .AddButton(_popup_info.first, OnClick)
                .SetClose(OnClick, 5)
                .FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, data.Name, field.name), true);
        }
    }
}
