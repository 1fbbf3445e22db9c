/*
 * Announces that a tribe has appeared. The tribe is read from the social data by the id argument.
 * Its name, the level name for its member count and the repute name fill the popup, and a record
 * is logged.
 */
using System;
using LitJson;
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class TribeOccurHandler : CommonHandler
    {
        public TribeOccurHandler(TribeInfo tribe, PopupControl control, IEventManager manager)
            : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["TribeOccur"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            ConfManager conf_manager = ConfManager.Instance;
            int id = int.Parse(info._args["id"].ToString());
            SocialData social = _tribe_info.SocialInfo.GetSocial(id);
            _popup_control.SetContent(string.Format(_popup_info.content, social.Name,
                conf_manager.GetTribeLevel(social.Count).name,
                conf_manager.GetTribeRepute(social.Repute).name))
                .AddButton(_popup_info.first, OnClick)
                .FinishShow();
            // Here the other tribe's name comes before the player's, the reverse of
            // SearchTribeHandler's record.
            _tribe_info.AppendRecord(string.Format(_popup_info.record, social.Name, _tribe_info.Name.Value), true);
        }
    }
}
