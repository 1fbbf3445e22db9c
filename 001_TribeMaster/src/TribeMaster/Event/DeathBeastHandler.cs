/*
 * Removes count members at random from the age section SectionAges[type] through a popup, and logs
 * the record as soon as the popup is shown. Only the base popup cap gates this event. For type 2
 * the popup gets no close callback. Confirming it applies the deaths, resets the tribe's
 * allocation and opens the allocation panel, and the event finishes only when that panel calls
 * back.
 */
using TribeMaster.Conf;
using TribeMaster.Data;
using TribeMaster.Timer;
using UnityEngine;

namespace TribeMaster.Event
{
    public class DeathBeastHandler : CommonHandler
    {
        private AllocControl _alloc_control;

        public DeathBeastHandler(TribeInfo tribe, PopupControl control, IEventManager manager, AllocControl alloc_control)
            : base(tribe, control, manager)
        {
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["DeathBeast"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int type = int.Parse(info._args["type"].ToString());
            int count = int.Parse(info._args["count"].ToString());
            // For any type except 2, either the button or the close callback (given 5) applies the
            // deaths and finishes at once.
            if (type != 2)
            {
                _popup_control.SetContent(string.Format(_popup_info.content, count))
                    .AddButton(_popup_info.first, () => { OnOkClick(type, count); })
                    .SetClose(() => { OnOkClick(type, count); }, 5)
                    .FinishShow();
            }
            else
            {
                _popup_control.SetContent(string.Format(_popup_info.content, count))
                    .AddButton(_popup_info.first, () => { OnAllocClick(type, count); })
                    .FinishShow();
            }
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, count), true);
        }

        protected void OnOkClick(int type, int count)
        {
            SectionAge section_age = ConfManager.Instance.SectionAges[type];
            _tribe_info.MemberInfo.RandReduce(section_age, count);
            _tribe_info.MemberInfo.DeathCount += count;
            base.OnClick();
        }

        protected void OnAllocClick(int type, int count)
        {
            SectionAge section_age = ConfManager.Instance.SectionAges[type];
            _tribe_info.MemberInfo.RandReduce(section_age, count);
            _tribe_info.MemberInfo.DeathCount += count;
            // The allocation is reset after the deaths, so the panel starts from the reduced
            // membership.
            _tribe_info.AllocInfo.ResetAlloc();
            // The parameterless OnClick passed here calls Finish. Until the panel invokes it, the
            // event stays open.
            _alloc_control.Show(OnClick);
            _alloc_control.HideClose();
        }
    }
}
