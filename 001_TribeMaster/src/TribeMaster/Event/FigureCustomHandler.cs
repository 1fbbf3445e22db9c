/*
 * Handles a wandering figure who can be invited to join. OnHandle finds the figure and its trigger
 * config, then offers a choice to refuse or to invite. Refusing deletes the figure. Inviting rolls
 * CalcInvite, and both outcomes show a notice. Success leads to OnAgreeClick, which stores both
 * config IDs, logs the record and opens the allocation panel. Failure leads to OnCancelClick,
 * which removes the figure.
 */
using System.Collections.Generic;

using UnityEngine;

using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class FigureCustomHandler : CommonHandler
    {
        private AllocControl _alloc_control;
        private NoticeControl _notice_control;
        public FigureCustomHandler(TribeInfo tribe, PopupControl control, IEventManager manager, AllocControl alloc_control, NoticeControl notice_control)
        : base(tribe, control, manager)
        {
            _alloc_control = alloc_control;
            _notice_control = notice_control;
            _popup_info = ConfManager.Instance.PopupInfos["FigureCustom"];
        }
        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            int custom_id = int.Parse(info._args["custom_id"].ToString());
            CustomFigure figure_conf;
            FigureData data = _tribe_info.FigureInfo.GetFigure(id);
            // GetCustom fills figure_conf through its out parameter, so both configs come from the
            // same entry of the trigger table.
            CustomCondt conf = GetCustom(custom_id, out figure_conf);
            FieldItem field = ConfManager.Instance.FieldItems[data.Fieldt];
            _popup_control.SetContent(string.Format(conf.Desc, data.Name, field.name, (int)data.Fieldv))
                .AddButton(_popup_info.first, () =>
                {
                    OnCancelClick(data, conf, figure_conf);
                })
                .AddButton(_popup_info.second, () =>
                {
                    OnInviteClick(data, conf, figure_conf);
                })
                .FinishShow();
        }
        private void OnCancelClick(FigureData data, CustomCondt conf, CustomFigure figure_conf)
        {
            // Refusing and a failed invite share this path, and in both the figure is removed
            // before the event closes.
            _tribe_info.FigureInfo.DelFigure(data.ID);
            OnClick();
        }
        private void OnInviteClick(FigureData data, CustomCondt conf, CustomFigure figure_conf)
        {
            if (CalcInvite(conf))
            {
                _notice_control.Show(() => { OnAgreeClick(data, conf, figure_conf); });
                _notice_control.SetContent(string.Format(ConfManager.Instance.ShowInfos["InviteSucs"], data.Name));
            }
            else
            {
                _notice_control.Show(() => { OnCancelClick(data, conf, figure_conf); });
                _notice_control.SetContent(string.Format(ConfManager.Instance.ShowInfos["InviteFail"], data.Name));
            }
        }
        private void OnAgreeClick(FigureData data, CustomCondt conf, CustomFigure figure_conf)
        {
            // Counts are refreshed, and the condition and figure IDs are stored, before the record
            // is logged and the allocation panel opens with its close button hidden.
            _tribe_info.DoCountChange();
            _tribe_info.RecordInfo.AddCustomc(conf.ID);
            _tribe_info.RecordInfo.AddCustomf(figure_conf.ID);
            FieldItem field = ConfManager.Instance.FieldItems[data.Fieldt];
            _tribe_info.AppendRecord(string.Format(_popup_info.record, data.Name, field.name, _tribe_info.Name.Value), true);
            _alloc_control.Show(OnClick);
            _alloc_control.HideClose();
        }
        /// <summary>
        /// This is a linear search of the trigger table by condition ID. It returns the first
        /// match, and when there is no match it returns null with figure_conf also null.
        /// </summary>
        protected CustomCondt GetCustom(int custom_id, out CustomFigure figure_conf)
        {
            figure_conf = null;
            CustomManager custom_manager = GameControl.Instance.CustomManager;
            foreach (KeyValuePair<CustomCondt, CustomFigure> pair in custom_manager.TriggerFigures)
            {
                if (pair.Key.ID == custom_id)
                {
                    figure_conf = pair.Value;
                    return pair.Key;
                }
            }
            return null;
        }
        protected bool CalcInvite(CustomCondt conf)
        {
            // A negative Cimpact refuses the invite before any roll is made.
            if (_tribe_info.Cimpact.Value < 0)
            {
                return false;
            }
            float f_temp = _tribe_info.Fortune.Value - conf.Fortune;
            float integrity = _tribe_info.Cimpact.Value - conf.Cimpact;
            float r_temp = _tribe_info.Repute.Value - conf.Repute;
            // The chance starts at 10 and adds one fifth of the summed surpluses, truncated toward
            // zero. For example, differences of 20, 10 and 10 give 10 + 8 = 18, so any roll below
            // 18 succeeds.
            int temp = 10 + (int)((f_temp + integrity + r_temp) / 5f);
            return ConfManager.Instance.Random(0, 100) < temp;
        }
    }
}
