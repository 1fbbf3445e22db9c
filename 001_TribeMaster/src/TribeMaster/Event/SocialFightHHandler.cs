/*
 * Resolves a fight between two social entries while a third entry helps the defender. OnCheck
 * drops the event when any of the three has Status 0. When the base check fails, it writes the
 * record and runs the fight at once with handle 1. Otherwise OnHandle shows a popup whose button
 * and close callback both run the fight with handle 1 and then finish the event. FightHandle
 * applies a randomly chosen back result, packs all three entries with one shared ratio, lets
 * FightInfo compute the outcome with the helper on the defending list, settles each entry and
 * appends a detailed record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TribeMaster;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class SocialFightHHandler : SocialEventHandler
    {    
        public SocialFightHHandler(TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["SocialFightH"];
        }
        
        protected override bool OnCheck(EventInfo info)
        {
            int attack_id = int.Parse(info._args["attack_id"].ToString());
            int defense_id = int.Parse(info._args["defense_id"].ToString());
            int help_id= int.Parse(info._args["help_id"].ToString());
            SocialData attack_data = _tribe_info.SocialInfo.GetSocial(attack_id);
            SocialData defense_data = _tribe_info.SocialInfo.GetSocial(defense_id);
            SocialData help_data = _tribe_info.SocialInfo.GetSocial(help_id);
            // An inactive party (Status 0) fails the check before the base check runs, so nothing
            // is recorded or fought.
            if (attack_data.Status == 0 || defense_data.Status == 0 || help_data.Status == 0)
            {
                return false;
            }

            bool relation_flag = base.OnCheck(info);
            if (!relation_flag)
            {
                string attack_level_name = ConfManager.Instance.GetTribeLevel(attack_data.Count).name;
                string defense_level_name = ConfManager.Instance.GetTribeLevel(defense_data.Count).name;
                _tribe_info.AppendRecord(string.Format(_popup_info.record, attack_level_name, attack_data.Name, defense_level_name, defense_data.Name),  true);

                // Here the fight runs at once without a popup, and false is still returned.
                FightHandle(1, attack_data, defense_data, help_data);
                return false;
            }

            return relation_flag;
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);

            int attack_id = int.Parse(info._args["attack_id"].ToString());
            int defense_id = int.Parse(info._args["defense_id"].ToString());
            int help_id= int.Parse(info._args["help_id"].ToString());
            SocialData attack_data = _tribe_info.SocialInfo.GetSocial(attack_id);
            SocialData defense_data = _tribe_info.SocialInfo.GetSocial(defense_id);
            SocialData help_data = _tribe_info.SocialInfo.GetSocial(help_id);
            string attack_level_name = ConfManager.Instance.GetTribeLevel(attack_data.Count).name;
            string defense_level_name = ConfManager.Instance.GetTribeLevel(defense_data.Count).name;

            _popup_control.SetContent(string.Format(_popup_info.content, attack_level_name, attack_data.Name, defense_level_name, defense_data.Name))
            .AddButton(_popup_info.first,
                delegate()
                {
                    OnClick(1, attack_data, defense_data, help_data);
                }
            )
            .SetClose(delegate()
            {
                OnClick(1, attack_data, defense_data, help_data);
            }, 5
            )
            .FinishShow();

            _tribe_info.AppendRecord(string.Format(_popup_info.record, attack_level_name, attack_data.Name, defense_level_name, defense_data.Name),  true);
        }

        private void OnClick(int handle, SocialData attack_data, SocialData defense_data, SocialData help_data)
        {
            FightHandle(handle, attack_data, defense_data, help_data);
            base.OnClick();
        }
        private void FightHandle(int handle, SocialData attack_data, SocialData defense_data, SocialData help_data)
        {
            // A null back stops the fight: no packs are built and nothing is settled, and only the
            // opening record remains.
            SocialBack back = RandomBack(handle);
            if (back == null)
            {
                return;
            }
            HandleBack(back);

            // The same ratio value goes into all three PackData calls.
            float ratio = FightRatio();
            FightPack attack_pack = PackData(attack_data, ratio);
            FightPack defense_pack = PackData(defense_data, ratio);
            FightPack help_pack = PackData(help_data, ratio);

            List<FightPack> attack_list = new List<FightPack>();
            List<FightPack> defense_list = new List<FightPack>();

            attack_list.Add(attack_pack);
            defense_list.Add(defense_pack);
            // The helper joins the defense list, so CalcFight sees one attacker against two
            // defenders.
            defense_list.Add(help_pack);

            FightCalc calc = _tribe_info.FightInfo.CalcFight(attack_list, defense_list);

            string attack_desc = SettleData(attack_data, attack_pack, calc.attack_desc);
            string defense_desc = SettleData(defense_data, defense_pack, calc.defense_desc);
            // The helper is settled with calc.defense_desc, the same side description that the
            // defender gets.
            string help_desc = SettleData(help_data, help_pack, calc.defense_desc);

            // record1 is filled by position: {0} helper, {1} defender, {2} result, {3} attacker,
            // {4} its settlement, {5} defender, {6} its settlement, {7} helper, {8} its
            // settlement. The flag is false here, unlike the true flag used for the opening
            // record.
            _tribe_info.AppendRecord (string.Format (back.record1, help_data.Name, defense_data.Name, calc.result_desc, attack_data.Name, attack_desc, defense_data.Name, defense_desc, help_data.Name, help_desc), false);
        }


    }
}
