/*
 * Runs the flood ordeal through a popup with a leave button and a tech button. Leaving checks that
 * the started ordeal is a flood ordeal and that every required tech is known. If so, a notice
 * shows the success text and only closes the event. Otherwise the finish panel shows the failure
 * text and leads to the flood ending. No members are lost on either path.
 */
using LitJson;
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class OrdealFloodHandler : CommonHandler
    {
        private FinishControl _finish_control;
        private NoticeControl _notice_control;
        private TechControl _tech_control;

        public OrdealFloodHandler(TribeInfo tribe, PopupControl control, IEventManager manager,
            FinishControl finish_control, NoticeControl notice_control, TechControl tech_control)
            : base(tribe, control, manager)
        {
            _finish_control = finish_control;
            _notice_control = notice_control;
            _tech_control = tech_control;
            _popup_info = ConfManager.Instance.PopupInfos["OrdealFlood"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            _popup_control.AddButton(_popup_info.first, OnLeaveClick)
                .AddButton(_popup_info.second, OnTechClick)
                .FinishShow();
        }

        protected void OnLeaveClick()
        {
            OrdealItem conf = _tribe_info.OrdealInfo.GetStartOrdeal();
            // With no started ordeal, or a started ordeal of another type, leaving simply closes
            // the event.
            if ((conf == null) || (conf.ending_type != (int)EndingType.Flood))
            {
                OnClick();
                return;
            }

            // An empty musts list counts as saved.
            bool saved = true;
            TechInfo tech_info = _tribe_info.TechInfo;
            foreach (int tech_id in conf.musts)
            {
                if (!tech_info.IsExist(tech_id))
                {
                    saved = false;
                    break;
                }
            }
            if (saved)
            {
                _notice_control.Show(OnClick);
                _notice_control.SetContent(conf.sucs_desc);
            }
            else
            {
                _finish_control.Show(OnEndClick);
                _finish_control.SetContent(conf.fail_desc).PlaySound("ui_work");
            }
        }

        protected void OnTechClick()
        {
            // The tech panel gets no callback, so the ordeal popup's own buttons are still needed
            // to finish.
            _tech_control.Show(null);
        }

        protected void OnEndClick()
        {
            OnClick();
            StageManager.Instance.HandleEnd(EndingType.Flood, -1);
        }
    }
}
