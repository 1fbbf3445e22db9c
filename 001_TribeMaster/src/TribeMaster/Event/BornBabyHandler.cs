/*
 * Adds newborn members to the tribe for a birth event, either silently or through a popup. When
 * the base popup cap is reached, OnCheck logs the record, applies the births at once and returns
 * false. Otherwise OnHandle shows the popup and logs it. The births wait until the button is
 * pressed or the close callback runs; both go through OnClick to BornHandle before the base
 * OnClick finishes the event.
 */
using TribeMaster.Conf;
using TribeMaster.Data;
using TribeMaster.Timer;
using UnityEngine;

namespace TribeMaster.Event
{
    public class BornBabyHandler : CommonHandler
    {
        public BornBabyHandler(TribeInfo tribe, PopupControl control, IEventManager manager)
            : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["BornBaby"];
        }

        protected override bool OnCheck(EventInfo info)
        {
            if (!base.OnCheck(info))
            {
                // The "count" argument must parse as an int, or int.Parse throws.
                int count = int.Parse(info._args["count"].ToString());
                _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, count), true);
                BornHandle(count);
                return false;
            }
            return true;
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int count = int.Parse(info._args["count"].ToString());
            _popup_control.SetContent(string.Format(_popup_info.content, count))
                .AddButton(_popup_info.first, () => { OnClick(count); })
                .SetClose(() => { OnClick(count); }, 5)
                .FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, count), true);
        }

        protected void OnClick(int count)
        {
            BornHandle(count);
            base.OnClick();
        }

        private void BornHandle(int count)
        {
            ConfManager conf_manager = ConfManager.Instance;
            int year = _tribe_info.TimeManager.CurrentYear;
            // Each newborn gets the current year as its birth year. RandPeopleSex(1) returning 0
            // selects the (1, 0) pair, and any other value selects the (0, 1) pair.
            for (int i = 0; i < count; i++)
            {
                if (conf_manager.RandPeopleSex(1) == 0)
                    _tribe_info.MemberInfo.UpdMember(year, 1, 0);
                else
                    _tribe_info.MemberInfo.UpdMember(year, 0, 1);
            }
            // BornCount grows by the requested count. DoCountChange then runs once, after all
            // members are added.
            _tribe_info.MemberInfo.BornCount += count;
            _tribe_info.DoCountChange();
        } 
    }
}
