/*
 * Announces a newborn tribe child. It reads the figure id from the event arguments, builds a sex
 * word and a talent line from the figure's field, and shows them together with the study age
 * limit. It then logs the birth record.
 */
using UnityEngine;

using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    //部落的孩子出生了
    public class ChiefChildrHandler : CommonHandler
    {
        public ChiefChildrHandler(TribeInfo tribe, PopupControl control, IEventManager manager) :
            base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["ChiefChildr"];
        }
        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            ConfManager conf_manager = ConfManager.Instance;
            FigureData data = _tribe_info.FigureInfo.GetFigure(id);
            FieldItem field = ConfManager.Instance.FieldItems[data.Fieldt];
            string sex = string.Empty;
            // Sex 0 selects the male description, and any other value selects the female one.
            if(data.Sex == 0){
                sex = conf_manager.ShowInfos["MaleDesc2"];
            }else{
                sex = conf_manager.ShowInfos["FemaleDesc1"];
            }
            int age_limit = conf_manager.GlobalInfos["StudyAgeLimit"];
            // The field value is cast to int, so a talent of 7.9 is shown as 7.
            string talent = string.Format(conf_manager.ShowInfos["TalentDesc1"], field.name, (int)data.Fieldv);
            _popup_control.SetContent(string.Format(_popup_info.content, sex, data.Name, talent, age_limit))
            .AddButton(_popup_info.first, OnClick)
            .SetClose(OnClick, 5).FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, sex, data.Name), true);
        }
    }
}
