/*
 * Handles the chief's-child event with a two-button popup: the first button closes the event, and
 * the second opens the child panel, whose own callback OnClick then finishes the event. No record
 * is logged here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    //部落要生小孩了
    public class ChiefChildHandler : CommonHandler
    {
        private ChildControl _child_control;
        public ChiefChildHandler(TribeInfo tribe, PopupControl control, IEventManager manager, ChildControl child_control) :
            base(tribe, control, manager)
        {
            _child_control = child_control;
            _popup_info = ConfManager.Instance.PopupInfos["ChiefChild"];
        }
        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            _popup_control.AddButton(_popup_info.first, () =>
            {
                OnClick();
            }).AddButton(_popup_info.second, () =>
            {
                _child_control.Show(OnClick);
            }).FinishShow();
        }
    }
}
