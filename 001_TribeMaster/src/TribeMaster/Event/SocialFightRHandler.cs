/*
 * Runs a battle request in which one tribe ("attack_id") attacks another ("defense_id") and the
 * player chooses whether to join. OnCheck lets the event through only while both cities are alive.
 * OnHandle shows the request. Agreeing (handle 1) shifts relations, adds the player's own pack to
 * the defence and plays the fight on the battle screen, settling counts later in OnSettleClick.
 * Refusing (handle 2) shifts relations the same way, computes the fight without the player and
 * applies losses and gains at once. Both paths draw the outcome with RandomBack and fall back to
 * base.OnClick when it is null.
 */
using System.Collections.Generic;
using TribeMaster.Data;
using TribeMaster.Conf;
using UnityEngine.Events;

namespace TribeMaster.Event
{
	public class SocialFightRHandler : SocialBattleRHandler 
	{
		public SocialFightRHandler (TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control, BattleControl battle_control, AllocControl alloc_control) : base(tribe, control, manager, notice_control, battle_control, alloc_control) 
		{
			_popup_info = ConfManager.Instance.PopupInfos ["SocialFightR"];
		}

		/// <summary>
		/// Does not call base.OnCheck; returns false if either side has status CityDie, true
		/// otherwise.
		/// </summary>
		protected override bool OnCheck (EventInfo info) 
		{
			int attack_id = int.Parse (info._args ["attack_id"].ToString ());
			int defense_id = int.Parse (info._args ["defense_id"].ToString ());

			SocialData attack_data = _tribe_info.SocialInfo.GetSocial (attack_id);
			SocialData defense_data = _tribe_info.SocialInfo.GetSocial (defense_id);

			return !(attack_data.Status == CityStatus.CityDie 
				|| defense_data.Status == CityStatus.CityDie);
		}

		protected override void OnHandle (EventInfo info)
		{
			base.OnHandle (info);

			int attack_id = int.Parse (info._args ["attack_id"].ToString ());
			int defense_id = int.Parse (info._args ["defense_id"].ToString ());

			SocialData attack_data = _tribe_info.SocialInfo.GetSocial (attack_id);
			SocialData defense_data = _tribe_info.SocialInfo.GetSocial (defense_id);

			string attack_level_name = ConfManager.Instance.GetTribeLevel (attack_data.Count).name;
			string defense_level_name = ConfManager.Instance.GetTribeLevel (defense_data.Count).name;

			// Each side's raw Count is shown next to its level name; defense_data.Name fills both
			// argument 4 and argument 6.
			_popup_control.SetContent (string.Format (_popup_info.content, attack_level_name, attack_data.Name, attack_data.Count, defense_level_name, defense_data.Name, defense_data.Count, defense_data.Name)).AddButton (_popup_info.first, () => {
				OnAgreeClick (1, attack_data, defense_data);
			}).AddButton (_popup_info.second, () => {
				OnRefuseClick (2, attack_data, defense_data);
			}).FinishShow ();

			_tribe_info.AppendRecord (string.Format (_popup_info.record, attack_level_name, attack_data.Name, defense_level_name, defense_data.Name, defense_data.Name, _tribe_info.Name.Value), true);
		}

		private void OnAgreeClick (int handle, SocialData attack_data, SocialData defense_data)
		{
			SocialBack back_conf = RandomBack (handle);
			if (back_conf == null) {
				base.OnClick ();
				return;
			}

			// The statistic is counted as soon as the player agrees, before the battle is played
			// or settled.
			GameControl.Instance.AchievManager.AddStat (Stat.Fight, 1);

			HandleBack (back_conf);
			// Relation moves by the same amount in opposite directions: with relation 10 the
			// attacker loses 10 and the defender gains 10.
			attack_data.ChangeRelation (-back_conf.relation);
			defense_data.ChangeRelation (back_conf.relation);

			// A single ratio is drawn per fight and scales both tribes' packs alike.
			float ratio = FightRatio ();

			FightPack attack_pack = PackData (attack_data, ratio);
			FightPack defense_pack = PackData (defense_data, ratio);
			// The parameterless PackData builds a pack tied to no social data; it goes on the
			// defence list beside the defender, giving the defence two packs and the attack one.
			FightPack help_pack = PackData ();
			List<FightPack> packs_a = new List<FightPack> ();
			List<FightPack> packs_d = new List<FightPack> ();
			packs_a.Add (attack_pack);
			packs_d.Add (defense_pack);
			packs_d.Add (help_pack);
			FightCalc calc_conf = _tribe_info.FightInfo.CalcFight (packs_a, packs_d);

			// Counts are not touched here; the callback given to Show carries the packs and the
			// computed result into OnSettleClick, which does the settling.
			_battle_control.Show (() => {
				OnSettleClick (back_conf, calc_conf, attack_data, defense_data, attack_pack, defense_pack, help_pack);
			});
			// The battle screen receives the same lists and result used for the calculation, so
			// what is shown matches what OnSettleClick settles.
			_battle_control.SetAttacks (packs_a).SetDefenses (packs_d).StartFight (calc_conf);
		}

		private void OnRefuseClick (int handle, SocialData attack_data, SocialData defense_data)
		{
			SocialBack back_conf = RandomBack (handle);
			if (back_conf == null) {
				base.OnClick ();
				return;
			}

			HandleBack (back_conf);
			attack_data.ChangeRelation (-back_conf.relation);
			defense_data.ChangeRelation (back_conf.relation);

			float ratio = FightRatio ();

			FightPack attack_pack = PackData (attack_data, ratio);
			FightPack defense_pack = PackData (defense_data, ratio);
			// With no third pack, the fight is computed between the two tribes alone.
			List<FightPack> packs_a = new List<FightPack> ();
			List<FightPack> packs_d = new List<FightPack> ();
			packs_a.Add (attack_pack);
			packs_d.Add (defense_pack);
			FightCalc calc_conf = _tribe_info.FightInfo.CalcFight (packs_a, packs_d);

			// Loss is applied before Gain; for example, Count 100 with Loss 20 and Gain 5 ends at
			// 85.
			attack_data.Count -= attack_pack.Loss;
			attack_data.Count += attack_pack.Gain;
			defense_data.Count -= defense_pack.Loss;
			defense_data.Count += defense_pack.Gain;

			// Loss and gain fill the attack and defence description templates as arguments 0 and
			// 1.
			string result_attack = string.Format (calc_conf.attack_desc, attack_pack.Loss, attack_pack.Gain);
			string result_defence = string.Format (calc_conf.defense_desc, defense_pack.Loss, defense_pack.Gain);

			_tribe_info.AppendRecord (string.Format (back_conf.record1, _tribe_info.Name.Value, defense_data.Name, calc_conf.result_desc, attack_data.Name, result_attack, defense_data.Name, result_defence), false);

			_notice_control.Show (OnClick);
			_notice_control.SetContent (string.Format (back_conf.popup, defense_data.Name)).SetClose (OnClick);
		}			

		/// <summary>
		/// Settles each side's pack after the battle screen, builds one record from the results,
		/// then settles the player's own pack.
		/// </summary>
		private void OnSettleClick (SocialBack back_conf, FightCalc calc_conf, SocialData attack_data, SocialData defense_data, FightPack attack_pack, FightPack defense_pack, FightPack help_pack)
		{
			string result_attack = SettleData (attack_data, attack_pack, calc_conf.attack_desc);
			string result_defence = SettleData (defense_data, defense_pack, calc_conf.defense_desc);
			// The helper pack uses the defence description because it fought on that side; this
			// SettleData overload takes no social data.
			string result_help = SettleData (help_pack, calc_conf.defense_desc);

			// The player's tribe name appears as argument 0 and again as argument 7, just before
			// result_help.
			_tribe_info.AppendRecord (string.Format (back_conf.record1, _tribe_info.Name.Value, defense_data.Name, calc_conf.result_desc, attack_data.Name, result_attack, defense_data.Name, result_defence, _tribe_info.Name.Value, result_help), false);

			// Runs after the record text is built, so result_help comes from SettleData and not
			// from this call.
			SettleSelf (help_pack);
		}	
	}
}
