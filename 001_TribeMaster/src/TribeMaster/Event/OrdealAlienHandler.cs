/*
 * Runs the alien ordeal. The popup shows the started ordeal's power and offers a fight button and
 * a tech button. Fighting checks the required techs and picks an outcome band from the tribe's
 * power ratio. It then rolls the losses and shows them in a notice. Confirming the notice applies
 * the result and ends the game with either the culture ending or the alien ending.
 */
using System;
using LitJson;
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class OrdealAlienHandler : CommonHandler
    {
        private FinishControl _finish_control;
        private NoticeControl _notice_control;
        private TechControl _tech_control;

        public OrdealAlienHandler(TribeInfo tribe, PopupControl control, IEventManager manager,
            FinishControl finish_control, NoticeControl notice_control, TechControl tech_control)
            : base(tribe, control, manager)
        {
            _finish_control = finish_control;
            _notice_control = notice_control;
            _tech_control = tech_control;
            _popup_info = ConfManager.Instance.PopupInfos["OrdealAlien"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            _popup_control.SetContent(string.Format(_popup_info.content, GetPower()))
                .AddButton(_popup_info.first, OnFightClick)
                .AddButton(_popup_info.second, OnTechClick)
                .FinishShow();
        }

        private int GetPower()
        {
            OrdealItem conf = _tribe_info.OrdealInfo.GetStartOrdeal();
            // If no ordeal has started, or the one that started is not an alien ordeal, the popup
            // shows 0.
            if ((conf == null) || (conf.ending_type != (int)EndingType.Alien))
            {
                return 0;
            }

            return conf.power;
        }

        private OrdealFight CalcFight(OrdealItem conf)
        {
            ConfManager conf_manager = ConfManager.Instance;
            if (!conf_manager.OrdealFights.ContainsKey(conf.id))
            {
                return null;
            }
            // Own strength is the tribe's power plus the member count of every tribe with IsAlly
            // above zero.
            float self_power = _tribe_info.Power.Value;
            foreach (SocialData social in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (social.IsAlly > 0)
                {
                    self_power += social.Count;
                }
            }
            // Example: power 150 against ordeal power 100 gives a ratio of 1.5, and the first band
            // with down_ratio <= 1.5 <= up_ratio wins. Both ends of each band count, so a shared
            // edge goes to the band listed earlier. Float division means a zero ordeal power does
            // not throw. 0/0 gives NaN, which fails every comparison and returns null.
            float ratio = self_power / conf.power;
            foreach (OrdealFight ofight in conf_manager.OrdealFights[conf.id])
            {
                if ((ratio >= ofight.down_ratio) && (ratio <= ofight.up_ratio))
                {
                    return ofight;
                }
            }
            return null;
        }

        protected void OnTechClick()
        {
            _tech_control.Show(null);
        }

        protected void OnFightClick()
        {
            OrdealItem conf = _tribe_info.OrdealInfo.GetStartOrdeal();
            if ((conf == null) || (conf.ending_type != (int)EndingType.Alien))
            {
                OnClick();
                return;
            }

            // An empty musts list leaves saved true.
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

            OrdealFight fight_conf = CalcFight(conf);
            // When no band matches, the event ends without a notice or an ending.
            if (fight_conf == null)
            {
                OnClick();
                return;
            }

            ConfManager conf_manager = ConfManager.Instance;
            // The multiplication comes before the integer division by 100. Example: 40 members
            // with a roll of 15 give 600/100 = 6. Dividing first would give 15/100 = 0.
            int loss_count = _tribe_info.MemberInfo.TotalCount * conf_manager.Random(fight_conf.down_loss, fight_conf.up_loss + 1) / 100;
            // The lambda captures the values computed now, so the result applies exactly the
            // losses shown in the notice.
            _notice_control.Show(() => { OnResultClick(conf, fight_conf, loss_count, saved); });
            _notice_control.SetContent(string.Format(fight_conf.desc, loss_count));
        }

        protected void OnResultClick(OrdealItem conf, OrdealFight fight_conf, int loss_count, bool flag)
        {
            // Success needs both a non-negative fight result and every required tech. A missing
            // tech leads to the failure branch whatever the fight outcome.
            if ((fight_conf.result >= 0) && flag)
            {
                if (loss_count > 0)
                {
                    ConfManager conf_manager = ConfManager.Instance;
                    _tribe_info.MemberInfo.RandReduce(0, conf_manager.GlobalInfos["AgeLimit"], loss_count);
                    // Allocation is reset only when members were actually removed.
                    _tribe_info.AllocInfo.ResetAlloc();
                }
                _tribe_info.OrdealInfo.AddImpact(fight_conf.impact);
                _finish_control.Show(OnEnd1Click);
                // The tribe name is passed twice to fill two placeholders in the success text.
                _finish_control.SetContent(string.Format(conf.sucs_desc, _tribe_info.Name.Value, _tribe_info.Name.Value))
                    .PlaySound("ui_work");
            }
            else
            {
                _finish_control.Show(OnEnd2Click);
                _finish_control.SetContent(conf.fail_desc).PlaySound("ui_work");
            }
        }

        protected void OnEnd1Click()
        {
            // A won fight leads to the culture ending, and a failed one to the alien ending. Both
            // close the event with OnClick before calling HandleEnd.
            OnClick();
            StageManager.Instance.HandleEnd(EndingType.Culture, -1);
        }

        protected void OnEnd2Click()
        {
            OnClick();
            StageManager.Instance.HandleEnd(EndingType.Alien, -1);
        }
    }
}
