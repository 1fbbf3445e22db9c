/*
 * Announces a newly invented tech. The id argument indexes FieldTech1s, and the tech's field value
 * then indexes FieldItems to get the field name shown beside the tech name. The button and the
 * close callback both finish through OnClick, and a record naming the tech is logged.
 */
using LitJson;
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class TechInventHandler : CommonHandler
    {
        public TechInventHandler(TribeInfo tribe, PopupControl control, IEventManager manager)
            : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["TechInvent"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            FieldTech tech = ConfManager.Instance.FieldTech1s[id];
            // A tech whose field has no FieldItems entry fails here.
            FieldItem field = ConfManager.Instance.FieldItems[tech.field];
            _popup_control.SetContent(string.Format(_popup_info.content, field.name, tech.name))
                .AddButton(_popup_info.first, OnClick)
                .SetClose(OnClick, 5)
                .FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, tech.name), true);
        }
    }
}
