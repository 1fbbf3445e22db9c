/*
 * Runs the blind-date activity event for the tribe members who reach the configured marrying age
 * this year. OnHandle shows a popup with three choices, and each choice first asks RandomBack for
 * an outcome and simply closes through OnClick when none comes back. Swap-in and swap-out add a
 * timed temp effect, log a record and show a notice whose click opens the allocation panel, which
 * finishes the event. The draw choice rebalances the counts and closes at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using TribeMaster.Conf;
using TribeMaster.Data;
using TribeMaster.Logic;

namespace TribeMaster.Event
{
    public class BlindDateHandler: ActivityEventHandler{
        private NoticeControl _notice_control;
        private AllocControl _alloc_control;
        public BlindDateHandler(TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control, AllocControl alloc_control):
        base(tribe, control, manager){
            _notice_control = notice_control;
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["BlindDate"];
        }
        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            ConfManager conf_manager = ConfManager.Instance;
            int age = conf_manager.GlobalInfos["MarryAge"];
            // The cohort is looked up by birth year: with CurrentYear 120 and MarryAge 16,
            // GetMember(104) returns the members who turn 16 now.
            MemberData data = _tribe_info.MemberInfo.GetMember(_tribe_info.TimeManager.CurrentYear - age);
            // A missing cohort and an empty one are treated alike, with only an acknowledgement
            // button that also serves as the close handler, and no record is logged.
            if(data == null || data.TotalCount == 0){
                _popup_control.SetContent(string.Format(_popup_info.content, conf_manager.ShowInfos["BlindNoPart"]))
                .AddButton(_popup_info.first, OnClick)
                .SetClose(OnClick,5)
                .FinishShow();
            }else{
                string desc = string.Format(conf_manager.ShowInfos["BlindPart"], data.MaleCount, data.FemaleCount);
                _popup_control.SetContent(string.Format(_popup_info.content, desc))
                .AddButton(_popup_info.second, ()=>{OnSwapInClick(2, data);})
                .AddButton(_popup_info.third, ()=>{OnSwapDrawClick(3,data);})
                .AddButton(_popup_info.fourth,()=>{OnSwapOutClick(4,data);})
                .FinishShow();
                _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value),true);
            }
        }
        private void OnSwapInClick(int handle, MemberData data){
            EventBack back = RandomBack(handle);
            if(back == null){
                OnClick();
                return;
            }
            HandleBack(back);
            int effect_day = GetEffectDay();
            float effect_num = GetEffectNum(data);
            // The effect lasts for the days GetSurplusDay reports and is applied with a negative
            // sign here, while swap-out applies the same size with a positive sign.
            _tribe_info.TempInfo.AddTemp(back.effect_field, effect_day, 10012, -effect_num);
            // The total is captured before UpdCount so the record and notice show the cohort size
            // from before the change.
            int temp = data.TotalCount;
            data.UpdCount(data.FemaleCount, data.MaleCount);
            _tribe_info.DoCountChange();
            _tribe_info.AppendRecord(string.Format(back.record1, _tribe_info.Name.Value, temp), false);
            // The notice's click goes through OnNoticeClick, so the allocation panel always comes
            // before the event ends.
            _notice_control.Show(()=>{OnNoticeClick();});
            _notice_control.SetContent(string.Format(back.popup1, temp, effect_day));
        }
        private void OnSwapDrawClick(int handle, MemberData data)
        {
            EventBack back = RandomBack(handle);
            if(back == null){
                OnClick();
                return;
            }
            HandleBack(back);
            if (data.TotalCount % 2 == 0)
            {
                int temp = data.TotalCount / 2;
                // Each argument is that count's distance from half the total, so 7 males and 3
                // females (total 10, half 5) give -2 and +2.
                data.UpdCount(temp - data.MaleCount, temp - data.FemaleCount);
            }
            else
            {
                // With an odd total the half rounds down and the larger side keeps the extra
                // member: 6 males and 3 females give half 4 and arguments -1 and +1, leaving 5 and
                // 4.
                int temp = data.TotalCount / 2;
                if (data.MaleCount > data.FemaleCount)
                {
                    data.UpdCount(temp - data.MaleCount + 1, temp - data.FemaleCount);
                }
                else
                {
                    data.UpdCount(temp - data.MaleCount, temp - data.FemaleCount + 1);
                }
            }
            _tribe_info.AppendRecord(string.Format(back.record1, _tribe_info.Name.Value),false);
            OnClick();
        }
        private void OnSwapOutClick(int handle, MemberData data){
            EventBack back = RandomBack(handle);
            if(back == null){
                OnClick();
                return;
            }
            HandleBack(back);
            int effect_day = GetEffectDay();
            float effect_num = GetEffectNum(data);
            _tribe_info.TempInfo.AddTemp(back.effect_field, effect_day, 10012, effect_num);
            int temp = data.TotalCount;
            // Passing the negated counts empties the cohort, and the allocation is reset after the
            // tribe count changes.
            data.UpdCount(-data.MaleCount, -data.FemaleCount);
            _tribe_info.DoCountChange();
            _tribe_info.AllocInfo.ResetAlloc();
            _tribe_info.AppendRecord(string.Format(back.record1, _tribe_info.Name.Value, temp), false);
            _notice_control.Show(()=>{OnNoticeClick();});
            _notice_control.SetContent(string.Format(back.popup1, temp, effect_day));
        }
        private void OnNoticeClick(){
            _alloc_control.Show(OnClick);
            _alloc_control.HideClose();
        }
        //计算影响天数
        private int GetEffectDay(){
            return _tribe_info.TimeManager.GetSurplusDay();
        }
        /// <summary>
        /// The cohort total times 200 is divided in float by the count for SectionAges[2], so a
        /// cohort of 10 against a count of 1000 gives 2.
        /// </summary>
        private float GetEffectNum(MemberData data){
            float num = data.TotalCount * 200;
            num /= _tribe_info.GetCount(ConfManager.Instance.SectionAges[2]);
            return num;
        }
    }
}
