/*
 * Handles chief succession: a single button opens the inheritance panel, and when that panel calls
 * back, the newly chosen chief is written into the record before the event closes.
 */
using UnityEngine;

using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class ChiefInheritHandler:CommonHandler{
        private InheritControl _inherit_control;
        public ChiefInheritHandler(TribeInfo tribe, PopupControl control, IEventManager manager, InheritControl inherit_control) : 
        base(tribe, control, manager){
            _inherit_control = inherit_control;
            _popup_info = ConfManager.Instance.PopupInfos["ChiefInherit"];
        }
        protected override void OnHandle(EventInfo info){
            base.OnHandle(info);
            _popup_control.AddButton(_popup_info.first, ()=>{_inherit_control.Show(OnChoseClick);})
            .FinishShow();
        }
        protected void OnChoseClick(){
            FigureData data = _tribe_info.FigureInfo.GetChief();
            // If no chief is set after the panel closes, the event ends without a record.
            if(data == null){
                OnClick();
                return;
            }
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, data.Name),true);
            OnClick();
        }
    }
}
