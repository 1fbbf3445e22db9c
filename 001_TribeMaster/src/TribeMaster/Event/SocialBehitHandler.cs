/*
 * Resolves a social event that lowers the Count of the social entry chosen by the id argument by
 * the count argument; hit_id picks the configured hit whose name appears in the texts. When the
 * base check fails, OnCheck writes the record and resolves the event at once with handle 1.
 * Otherwise OnHandle shows a popup whose button and close callback both resolve it the same way
 * and then finish the event through the base OnClick. BehitHandle holds the shared resolution
 * step.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using TribeMaster;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class SocialBehitHandler : SocialEventHandler
    {
        public SocialBehitHandler(TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager)
        {
            // _popup_info supplies the content, record and button texts used by both paths below.
            _popup_info = ConfManager.Instance.PopupInfos["SocialBehit"];
        }

        protected override bool OnCheck(EventInfo info)
        {
            bool relation_flag = base.OnCheck(info);
            if (!relation_flag)
            {
                int id = int.Parse(info._args["id"].ToString());   
                int count =  int.Parse(info._args["count"].ToString());   
                int hit_id =  int.Parse(info._args["hit_id"].ToString());
                SocialData data = _tribe_info.SocialInfo.GetSocial(id);
                BehitItem conf = ConfManager.Instance.BehitItems[hit_id];
                // The level name is read from Count before the hit lowers it, so the texts show
                // the level before the hit.
                string level_name = ConfManager.Instance.GetTribeLevel(data.Count).name;

                _tribe_info.AppendRecord(string.Format(_popup_info.record, level_name, data.Name, conf.name, count),  true);

                BehitHandle(1, data, count);
                // The event is resolved here, and false is returned, so OnCheck returns true only
                // when the base check passes.
                return false;
            }

            return relation_flag;
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);

            int id = int.Parse(info._args["id"].ToString());   
            int count =  int.Parse(info._args["count"].ToString());   
            int hit_id =  int.Parse(info._args["hit_id"].ToString());
            SocialData data = _tribe_info.SocialInfo.GetSocial(id);
            BehitItem conf = ConfManager.Instance.BehitItems[hit_id];
            string level_name = ConfManager.Instance.GetTribeLevel(data.Count).name;

            _popup_control.SetContent(string.Format(_popup_info.content, level_name, data.Name, conf.name, count))
            .AddButton(_popup_info.first,
                delegate()
                {
                    OnClick(1, data, count);
                }
            )
            .SetClose(delegate()
            {
                OnClick(1, data, count);
            }, 5
            )
            .FinishShow();

            // The record is appended after the popup is set up, using the same arguments as the
            // popup content.
            _tribe_info.AppendRecord( string.Format(_popup_info.record, level_name, data.Name, conf.name, count),  true);
        }

        private void OnClick(int handle, SocialData data, int count)
        {
            BehitHandle(handle, data, count);
            base.OnClick();
        }
        private void BehitHandle(int handle, SocialData data, int count)
        {
            SocialBack back = RandomBack(handle);
            if (back == null)
            {
                return;
            }
            HandleBack(back);

            // When RandomBack returns null, neither the back effects nor the Count reduction
            // apply. Otherwise, for example, Count 120 hit with count 20 becomes 100.
            data.Count -= count;
        }
    }
}
