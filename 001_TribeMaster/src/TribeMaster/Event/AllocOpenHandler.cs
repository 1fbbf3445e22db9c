/*
 * Announces an opened field allocation for one figure. It reads the figure id from the event
 * arguments, looks up the figure and the config entry for its field, shows a popup naming both and
 * logs a record. The popup's single button opens the allocation panel with its close control
 * hidden and passes the handler's OnClick as that panel's callback.
 */
using LitJson;
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class AllocOpenHandler : CommonHandler
    {
        private AllocControl _alloc_control;

        public AllocOpenHandler(TribeInfo tribe, PopupControl control, IEventManager manager,
            AllocControl alloc_control)
            : base(tribe, control, manager)
        {
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["AllocOpen"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            // Hashtable stores values as objects, so the id goes through ToString before parsing.
            // A missing key or non-numeric text throws here.
            int id = int.Parse(info._args["id"].ToString());
            FigureData figure = _tribe_info.FigureInfo.GetFigure(id);
            FieldItem alloc = ConfManager.Instance.FieldItems[figure.Fieldt];
            _popup_control.SetContent(string.Format(_popup_info.content, figure.Name, alloc.name))
                .AddButton(_popup_info.first, () =>
                {
                    // HideClose runs after Show, so the close control is hidden on the panel that
                    // was just displayed.
                    _alloc_control.Show(OnClick);
                    _alloc_control.HideClose();
                })
                .FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, alloc.name), true);
        }
    }
}
