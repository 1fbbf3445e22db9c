/*
 * Announces that a number of people were caught. It parses "count" from the event arguments, shows
 * it in a popup and logs a record. Confirming passes the count to HandlePeople and then opens the
 * allocation panel with its close control hidden, using OnClick as the panel's callback.
 */
using LitJson;
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class CatchHumanHandler : CommonHandler
    {
        private AllocControl _alloc_control;

        public CatchHumanHandler(TribeInfo tribe, PopupControl control, IEventManager manager,
            AllocControl alloc_control)
            : base(tribe, control, manager)
        {
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["CatchHuman"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int count = int.Parse(info._args["count"].ToString());
            _popup_control.SetContent(string.Format(_popup_info.content, count))
                .AddButton(_popup_info.first, () => { OnOkClick(1, count); })
                .FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, count), true);
        }

        private void OnOkClick(int handle, int count)
        {
            // People are added before the allocation panel opens, so the panel already sees the
            // new count.
            HandlePeople(count);
            _alloc_control.Show(OnClick);
            _alloc_control.HideClose();
        }
    }
}
