/*
 * Resolves a one-on-one fight between two social entries. OnCheck drops the event when either
 * entry has Status 0. When the base check fails, it writes the record and fights at once with
 * handle 1. Otherwise OnHandle shows a popup whose button and close callback both run the fight
 * with handle 1 before the base OnClick finishes the event. FightHandle applies a random back
 * result, packs both entries with a shared ratio, lets FightInfo compute the outcome, settles each
 * side and appends the outcome record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TribeMaster;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class SocialFightHandler : SocialEventHandler
    {
        public SocialFightHandler(TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["SocialFight"];
        }

        protected override bool OnCheck(EventInfo info)
        {
            int attack_id = int.Parse(info._args["attack_id"].ToString());
            int defense_id = int.Parse(info._args["defense_id"].ToString());
            SocialData attack_data = _tribe_info.SocialInfo.GetSocial(attack_id);
            SocialData defense_data = _tribe_info.SocialInfo.GetSocial(defense_id);
            // Either entry having Status 0 fails the check before the base check runs, so no
            // record is written and no fight happens.
            if (attack_data.Status == 0 || defense_data.Status == 0)
            {
                return false;
            }

            bool relation_flag = base.OnCheck(info);
            if (!relation_flag)
            {
                string attack_level_name = ConfManager.Instance.GetTribeLevel(attack_data.Count).name;
                string defense_level_name = ConfManager.Instance.GetTribeLevel(defense_data.Count).name;
                _tribe_info.AppendRecord(string.Format(_popup_info.record, attack_level_name, attack_data.Name, defense_level_name, defense_data.Name),  true);

                // The fight is resolved here without a popup, and false is returned, so OnCheck
                // returns true only when the base check passes.
                FightHandle(1, attack_data, defense_data);
                return false;
            }

            return relation_flag;
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);

            int attack_id = int.Parse(info._args["attack_id"].ToString());
            int defense_id = int.Parse(info._args["defense_id"].ToString());
            SocialData attack_data = _tribe_info.SocialInfo.GetSocial(attack_id);
            SocialData defense_data = _tribe_info.SocialInfo.GetSocial(defense_id);
            string attack_level_name = ConfManager.Instance.GetTribeLevel(attack_data.Count).name;
            string defense_level_name = ConfManager.Instance.GetTribeLevel(defense_data.Count).name;

            _popup_control.SetContent(string.Format(_popup_info.content, attack_level_name, attack_data.Name, defense_level_name, defense_data.Name))
            .AddButton(_popup_info.first,
                delegate()
                {
                    OnClick(1, attack_data, defense_data);
                }
            )
            .SetClose(delegate()
            {
                OnClick(1, attack_data, defense_data);
            }, 5
            )
            .FinishShow();

            _tribe_info.AppendRecord(string.Format(_popup_info.record, attack_level_name, attack_data.Name, defense_level_name, defense_data.Name), true);
        }

        private void OnClick(int handle, SocialData attack_data, SocialData defense_data)
        {
            FightHandle(handle, attack_data, defense_data);
            base.OnClick();
        }
        private void FightHandle(int handle, SocialData attack_data, SocialData defense_data)
        {
            // With no back result the fight is skipped entirely, leaving only the opening record.
            SocialBack back = RandomBack(handle);
            if (back == null)
            {
                return;
            }
            HandleBack(back);

            // Both packs are built with the same ratio value.
            float ratio = FightRatio();
            FightPack attack_pack = PackData(attack_data, ratio);
            FightPack defense_pack = PackData(defense_data, ratio);

            List<FightPack> attack_list = new List<FightPack>();
            List<FightPack> defense_list = new List<FightPack>();

            attack_list.Add(attack_pack);
            defense_list.Add(defense_pack);

            // Each side list holds a single pack.
            FightCalc calc = _tribe_info.FightInfo.CalcFight(attack_list, defense_list);

            // Each entry is settled with its own side's description from calc.
            string attack_desc = SettleData(attack_data, attack_pack, calc.attack_desc);
            string defense_desc = SettleData(defense_data, defense_pack, calc.defense_desc);

            // record1 is filled by position: {0} result, {1} attacker, {2} its settlement, {3}
            // defender, {4} its settlement.
            _tribe_info.AppendRecord (string.Format (back.record1, calc.result_desc, attack_data.Name, attack_desc, defense_data.Name, defense_desc), false);
        }

    }
}
