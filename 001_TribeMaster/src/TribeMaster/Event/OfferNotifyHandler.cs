/*
 * Handles the tribe invitation popup: it shows configured text and wires the button and the close
 * action to the same reward path. The year picks the reward kind, and that kind decides the random
 * outcome, the fortune gain and the stat count. Each path ends in OnClick, so the popup is
 * finished even when no outcome is drawn.
 */
using UnityEngine;
using UnityEngine.Events;
using TribeMaster.Data;
using TribeMaster.Conf;
using DG.Tweening;

namespace TribeMaster.Event
{
    // 部落邀请
    public class OfferNotifyHandler : ActivityEventHandler
    {
        public OfferNotifyHandler(TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["OfferNotify"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);

            int year = _tribe_info.TimeManager.CurrentYear;

            int start = ConfManager.Instance.GlobalInfos["StartYear"];

            int big = ConfManager.Instance.GlobalInfos["BigOffer"];

            // The popup content is formatted with the BigOffer interval, not the year.
            _popup_control.SetContent(string.Format(_popup_info.content, big));

            // Years after StartYear that divide evenly by BigOffer give kind 4, other years give
            // kind 3. For example, with BigOffer 10, year 20 gives 4 and year 21 gives 3.
            if (year > start && year % big == 0)
            {
                _popup_control.AddButton(_popup_info.first, () =>
                {
                    AdsCallback(4);

                }).SetClose(() =>
                {
                    AdsCallback(4);

                }, 5).FinishShow();
            }
            else
            {
                _popup_control.AddButton(_popup_info.first, () =>
                {
                    AdsCallback(3);

                }).SetClose(() =>
                {
                    AdsCallback(3);

                }, 5).FinishShow();
            }
        }

        private void AdsCallback(int kind)
        {
            // With no outcome for this kind, the popup still closes, but no stat, fortune or
            // record changes.
            EventBack back = RandomBack(kind);

            if (back == null)
            {
                OnClick();

                return;
            }

            if(kind > 0)
            {   // 看广告
                GameControl.Instance.AchievManager.AddStat(Stat.Offer, 1);
            }

            HandleBack(back);

            TribeInfo tribe = StageManager.Instance.TribeInfo;

            ConfManager manager = ConfManager.Instance;

            // Fortune changes only for kinds listed in AdvertKinds, so an unlisted kind still
            // applies the outcome and record.
            if (manager.AdvertKinds.ContainsKey(kind))
            {
                _tribe_info.Fortune.Update(manager.AdvertKinds[kind].fortune);
            }

            // The outcome's record text takes the tribe name as its first placeholder.
            _tribe_info.AppendRecord(string.Format(back.record1, _tribe_info.Name.Value), true);

            OnClick();
        }
    }
}
