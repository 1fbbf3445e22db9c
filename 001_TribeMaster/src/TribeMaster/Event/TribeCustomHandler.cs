/*
 * Announces a tribe-level trigger. It looks up the social entry by the id argument and the trigger
 * condition by custom_id, and fills the condition's description with the entry's name, its count
 * and the name of its repute level. It shows a single acknowledgement button and logs a record
 * with the social name before the player's tribe name.
 */
using UnityEngine;

using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class TribeCustomHandler : CommonHandler
    {
        public TribeCustomHandler(TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["TribeCustom"];
        }
        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            ConfManager conf_manager = ConfManager.Instance;
            int id = int.Parse(info._args["id"].ToString());
            int custom_id = int.Parse(info._args["custom_id"].ToString());
            SocialData data = _tribe_info.SocialInfo.GetSocial(id);
            CustomCondt conf = GetCustom(custom_id);
            // GetTribeRepute maps the numeric repute to a config entry, and only that entry's name
            // is shown.
            _popup_control.SetContent(string.Format(conf.Desc, data.Name, data.Count, conf_manager.GetTribeRepute(data.Repute).name))
                .AddButton(_popup_info.first, OnClick)
                .FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, data.Name, _tribe_info.Name.Value), true);
        }
        /// <summary>
        /// The search runs only over the keys of TriggerTribes and returns the first condition
        /// whose ID matches, or null when none matches.
        /// </summary>
        protected CustomCondt GetCustom(int custom_id)
        {
            CustomManager custom_manager = GameControl.Instance.CustomManager;
            foreach (CustomCondt condt in custom_manager.TriggerTribes.Keys)
            {
                if (condt.ID == custom_id)
                {
                    return condt;
                }
            }
            return null;
        }
    }
}
