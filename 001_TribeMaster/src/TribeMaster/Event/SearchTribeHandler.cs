/*
 * Announces a tribe found on a search. The tribe is read from the social data by the id argument.
 * Its member count and repute are mapped to config names for the popup, and a record is logged
 * naming both tribes.
 */
using System;
using LitJson;
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class SearchTribeHandler : CommonHandler
    {
        public SearchTribeHandler(TribeInfo tribe, PopupControl control, IEventManager manager)
            : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["SearchTribe"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            ConfManager conf_manager = ConfManager.Instance;
            int id = int.Parse(info._args["id"].ToString());
            SocialData social = _tribe_info.SocialInfo.GetSocial(id);
            // The argument order is level, name, repute, unlike TribeOccurHandler's name, level,
            // repute. The templates must match each order.
            _popup_control.SetContent(string.Format(_popup_info.content,
                conf_manager.GetTribeLevel(social.Count).name,
                social.Name, conf_manager.GetTribeRepute(social.Repute).name))
                .AddButton(_popup_info.first, OnClick)
                .FinishShow();
            // The player's tribe name comes first in this record, while TribeOccurHandler puts the
            // other tribe first.
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, social.Name), true);
        }
    }
}
