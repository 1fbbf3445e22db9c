/*
 * Removes count members in a death event confined to the age section SectionAges[3], split around
 * the event's "limit" argument. When the base popup cap is reached, OnCheck logs the record,
 * applies the deaths directly and returns false. Otherwise the popup is shown and logged. The
 * deaths then wait for the button or the close callback, and both apply them before finishing the
 * event.
 */
using TribeMaster.Conf;
using TribeMaster.Data;
using TribeMaster.Timer;
using UnityEngine;

namespace TribeMaster.Event
{
    public class DeathAgineHandler : CommonHandler
    {
        public DeathAgineHandler(TribeInfo tribe, PopupControl control, IEventManager manager)
            : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["DeathAgine"];
        }

        protected override bool OnCheck(EventInfo info)
        {
            if (!base.OnCheck(info))
            {
                int limit = int.Parse(info._args["limit"].ToString());
                int count = int.Parse(info._args["count"].ToString());
                _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, count), true);
                DeathHandle(limit, count);
                return false;
            }
            return true;
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int limit = int.Parse(info._args["limit"].ToString());
            int count = int.Parse(info._args["count"].ToString());
            _popup_control.SetContent(string.Format(_popup_info.content, count))
                .AddButton(_popup_info.first, () => { OnClick(limit, count); })
                .SetClose(() => { OnClick(limit, count); }, 5)
                .FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, count), true);
        }

        protected void OnClick(int limit, int count)
        {
            DeathHandle(limit, count);
            base.OnClick();
        }

        private void DeathHandle(int limit, int count)
        {
            SectionAge section_age = ConfManager.Instance.SectionAges[3];
            // Everyone from limit + 1 to the section's upper bound is removed. Only the remainder
            // of count is drawn at random from down_limit to limit. GetCount must run before
            // AllRemove, or it would find nobody. For example, count 10 with 4 members above limit
            // randomly removes 6, then removes the 4.
            _tribe_info.MemberInfo.RandReduce(section_age.down_limit, limit, count - _tribe_info.MemberInfo.GetCount(limit + 1, section_age.up_limit));
            _tribe_info.MemberInfo.AllRemove(limit + 1, section_age.up_limit);
            // DeathCount grows by the full count, not by however many were actually found.
            _tribe_info.MemberInfo.DeathCount += count;
        }
    }
}
