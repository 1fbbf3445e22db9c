/*
 * Handles the chief's marriage. A single button opens the marriage panel, and when that panel
 * calls back, the names of all current wives are joined into one record line before the event
 * closes.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.Events;

using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class ChiefMarryHandler : CommonHandler
    {
        private MarryControl _marry_control;
        public ChiefMarryHandler(TribeInfo tribe, PopupControl control, IEventManager manager, MarryControl marry_control) :
        base(tribe, control, manager)
        {
            _marry_control = marry_control;
            _popup_info = ConfManager.Instance.PopupInfos["ChiefMarry"];
        }
        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            _popup_control.AddButton(_popup_info.first, () =>
            {
                _marry_control.Show(OnChosenClick);
            })
            .FinishShow();
        }
        private void OnChosenClick()
        {
            // The wives are the ones listed in the record; with none chosen the event just
            // closes with no record.
            List<FigureData> list = _tribe_info.FigureInfo.GetFigures((int)FigureKind.Wife);
            if (list.Count == 0)
            {
                OnClick();
                return;
            }
            StringBuilder sb = new StringBuilder();
            // The names are joined with the "、" separator between entries only, so three wives A,
            // B and C become "A、B、C" with no trailing mark.
            for (int i = 0; i < list.Count; i++)
            {
                sb.Append(list[i].Name);
                if (i < list.Count - 1)
                {
                    sb.Append("、");
                }
            }
            // The record takes the tribe name first and then the joined name list.
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, sb.ToString()),true);
            OnClick();
        }
    }
}
