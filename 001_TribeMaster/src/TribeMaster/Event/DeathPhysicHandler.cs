/*
 * Removes count members at random from the age section SectionAges[type] through a popup, with the
 * deaths applied in one place, DeathHandle. For types other than 2, the button or the close
 * callback applies the deaths and finishes. For type 2, confirming also resets the allocation and
 * opens the allocation panel, and the event finishes when that panel calls back. The record is
 * logged whenever the popup is shown.
 */
using TribeMaster.Conf;
using TribeMaster.Data;
using TribeMaster.Timer;
using UnityEngine;

namespace TribeMaster.Event
{
    public class DeathPhysicHandler : CommonHandler
    {
        private AllocControl _alloc_control;

        public DeathPhysicHandler(TribeInfo tribe, PopupControl control, IEventManager manager, AllocControl alloc_control)
            : base(tribe, control, manager)
        {
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["DeathPhysic"];
        }

        /// <summary>
        /// When the cap is reached, types other than 2 are logged and applied without a popup, and
        /// the check returns false. Type 2 returns true even past the cap, so its popup and
        /// allocation panel still appear, and OnHandle then raises the show count above the limit.
        /// </summary>
        protected override bool OnCheck(EventInfo info)
        {
            if (!base.OnCheck(info))
            {
                int type = int.Parse(info._args["type"].ToString());
                int count = int.Parse(info._args["count"].ToString());
                // Only non-allocation types take the silent path; type 2 falls through to the
                // final return.
                if (type != 2)
                {
                    _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, count), true);
                    DeathHandle(type, count);
                    return false;
                }
            }
            return true;
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int type = int.Parse(info._args["type"].ToString());
            int count = int.Parse(info._args["count"].ToString());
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
            DeathHandle(type, count);
            base.OnClick();
        }

        protected void OnAllocClick(int type, int count)
        {
            // The deaths come before ResetAlloc, so the panel works from the reduced membership.
            DeathHandle(type, count);
            _tribe_info.AllocInfo.ResetAlloc();
            // Finishing waits until the allocation panel invokes the parameterless OnClick.
            _alloc_control.Show(OnClick);
            _alloc_control.HideClose();
        }

        /// <summary>
        /// Shared by the silent path in OnCheck and by both click handlers, so every path removes
        /// and counts the same way.
        /// </summary>
        private void DeathHandle(int type, int count)
        {
            SectionAge section_age = ConfManager.Instance.SectionAges[type];
            _tribe_info.MemberInfo.RandReduce(section_age, count);
            _tribe_info.MemberInfo.DeathCount += count;
        }
    }
}
