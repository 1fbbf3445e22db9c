/*
 * Shows a popup that expels the oldest age group and logs a record. The button and the close
 * callback both route to the same OnClick override, so the removal happens whichever way the popup
 * is dismissed.
 */
using LitJson;
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class ExpelOlderHandler : CommonHandler
    {
        public ExpelOlderHandler(TribeInfo tribe, PopupControl control, IEventManager manager)
            : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["ExpelOlder"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            _popup_control.AddButton(_popup_info.first, OnClick)
                .SetClose(OnClick, 5)
                .FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value), true);
        }

        protected override void OnClick()
        {
            SectionAge section = ConfManager.Instance.SectionAges[3];
            // The count is read before AllRemove empties the section, so the deaths added below
            // match the members removed.
            int count = _tribe_info.MemberInfo.GetCount(section);
            _tribe_info.MemberInfo.AllRemove(section);
            _tribe_info.MemberInfo.DeathCount += count;
            base.OnClick();
        }
    }
}
