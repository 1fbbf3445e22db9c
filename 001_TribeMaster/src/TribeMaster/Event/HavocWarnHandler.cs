/*
 * Shows a warning whose popup text and record template come from the EndingWarns entry for the
 * current year. The popup info supplies only the button label. The button finishes through
 * OnClick.
 */
using LitJson;
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class HavocWarnHandler : CommonHandler
    {
        public HavocWarnHandler(TribeInfo tribe, PopupControl control, IEventManager manager)
            : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["HavocWarn"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int year = _tribe_info.TimeManager.CurrentYear;
            // The entry is looked up by the year taken at the moment the event is handled.
            EndingWarn conf = ConfManager.Instance.EndingWarns[year];
            _popup_control.SetContent(conf.popup)
                .AddButton(_popup_info.first, OnClick)
                .FinishShow();
            _tribe_info.AppendRecord(string.Format(conf.record, _tribe_info.Name.Value), true);
        }
    }
}
