/*
 * Handles a figure's death. When the base check rejects the event, OnCheck still logs the death
 * and removes the figure without showing a popup. Otherwise OnHandle shows the popup and logs the
 * record, and the removal waits until the player clicks OK.
 */
using UnityEngine;

using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    //人物死亡
    public class FigureDeathHandler : CommonHandler
    {
        public FigureDeathHandler(TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["FigureDeath"];
        }
        protected override bool OnCheck(EventInfo info)
        {
            // Even a rejected event must apply the death, so the figure is deleted and the counts
            // are refreshed here before false is returned.
            if (!base.OnCheck(info))
            {
                int id = int.Parse(info._args["id"].ToString());
                FigureData data = _tribe_info.FigureInfo.GetFigure(id);
                _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, data.Name), true);
                DeathHandle(data);
                return false;
            }
            return true;
        }
        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            FigureData data = _tribe_info.FigureInfo.GetFigure(id);
            FieldItem field = ConfManager.Instance.FieldItems[data.Fieldt];
            _popup_control.SetContent(string.Format(_popup_info.content, data.Name, field.name, (int)data.Fieldv))
                .AddButton(_popup_info.first, () => { OnOkClick(data); })
                .FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, data.Name), true);
        }
        protected void OnOkClick(FigureData data)
        {
            DeathHandle(data);
            OnClick();
        }
        /// <summary>
        /// The deletion comes before the count refresh so the refreshed totals no longer include
        /// the dead figure.
        /// </summary>
        private void DeathHandle(FigureData data)
        {
            _tribe_info.FigureInfo.DelFigure(data.ID);
            _tribe_info.DoCountChange();
        }
    }
}
