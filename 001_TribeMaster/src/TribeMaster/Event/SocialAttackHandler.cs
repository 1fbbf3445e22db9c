/*
 * Handles an attack on the player's tribe by another entry and offers three answers. Handle 1
 * fights alone. Handle 2 fights with a helper, found by RandomHelper when one qualifies. Handle 3
 * buys the attacker off through a rewarded ad, or directly when the advert activity is on. Each
 * answer draws a response config with RandomBack and stops at the base OnClick if none is drawn.
 * The fight outcome is computed by CalcFight before the battle view starts. The two OnSettleClick
 * overloads log it and call SettleSelf once the view finishes.
 */
using System;
using System.Collections.Generic;
using Conf = TribeMaster.Conf;
using Data = TribeMaster.Data;

namespace TribeMaster.Event
{
	/// <summary>
	/// Social attack handler.
	/// </summary>
	public class SocialAttackHandler : SocialBattleRHandler
	{
		public SocialAttackHandler (Data.TribeInfo tribe,
		                            PopupControl control, IEventManager manager,
		                            NoticeControl notice_control,
		                            BattleControl battle_control,
		                            AllocControl alloc_control) :
			base (tribe, control, manager, notice_control, battle_control, alloc_control)
		{
			_popup_info = Conf.ConfManager.Instance.PopupInfos["SocialAttack"];
		}

		/// <summary>
		/// OnCheck reads the same "attack_id" key as OnHandle. It returns false when the attacker's
		/// Status is 0.
		/// </summary>
		protected override bool OnCheck (EventInfo info)
		{
			int id = int.Parse(info._args["attack_id"].ToString());
			Data.SocialData data = _tribe_info.SocialInfo.GetSocial(id);
			return data.Status != 0;
		}

		protected override void OnHandle (EventInfo info)
		{
			base.OnHandle (info);
			int id = int.Parse(info._args["attack_id"].ToString());
			Data.SocialData attack_data = _tribe_info.SocialInfo.GetSocial(id);
			string level = Conf.ConfManager.Instance.GetTribeLevel(attack_data.Count).name;
			// The third format argument is the attacker's raw Count, shown next to its level name.
			_popup_control.SetContent(string.Format(_popup_info.content, level, attack_data.Name, attack_data.Count))
				.AddButton(_popup_info.first, () =>
				{
					OnSelfClick(1, attack_data);
				})
				.AddButton(_popup_info.second, () =>
				{
					OnCallClick(2, attack_data);
				})
				.AddButton(_popup_info.third, () =>
				{
					OnOfferClick(3, attack_data);
				})
				.FinishShow();
			_tribe_info.AppendRecord(string.Format(_popup_info.record, level, attack_data.Name, _tribe_info.Name.Value));
		}

		/// <summary>
		/// Orders the self click.
		/// </summary>
        private void OnSelfClick(int handle, Data.SocialData attack_data)
		{
			// Handle 1 is the first popup button: the player fights without help.
			Conf.SocialBack back_conf = RandomBack(handle);
			if(back_conf == null)
			{
				OnClick();
				return;
			}
			HandleBack(back_conf, attack_data);
			// One ratio scales the attacker's pack; the player's own pack is built by the
			// parameterless PackData.
			float fight_rate = FightRatio();
			Data.FightPack attack_pack = PackData(attack_data, fight_rate);
			Data.FightPack defense_pack = PackData();
			List<Data.FightPack> attacks = new List<Data.FightPack>();
			List<Data.FightPack> defenses = new List<Data.FightPack>();
			attacks.Add(attack_pack);
			defenses.Add(defense_pack);
			// The result is decided here, before anything is shown; StartFight receives this
			// precomputed calc_conf.
			Conf.FightCalc calc_conf = _tribe_info.FightInfo.CalcFight(attacks, defenses);
			// The settle callback is registered before the packs are set. It captures the packs
			// whose Loss and Gain it later formats.
			_battle_control.Show(() =>
			{
				OnSettleClick(back_conf, calc_conf, attack_data, attack_pack, defense_pack);
			});
			_battle_control.SetAttacks(attacks)
				.SetDefenses(defenses)
				.StartFight(calc_conf);
		}

		/// <summary>
		/// Calls the click.
		/// </summary>
		private void OnCallClick(int handle, Data.SocialData attack_data)
		{
			Conf.SocialBack back_conf = RandomBack(handle);
			if(back_conf == null)
			{
				OnClick();
				return;
			}
			HandleBack(back_conf, attack_data);
			// RandomHelper can return null; the fight then has a single defender and help_pack
			// stays null.
			Data.SocialData help_data = RandomHelper(attack_data);
			List<Data.FightPack> attacks = new List<Data.FightPack>();
			List<Data.FightPack> defenses = new List<Data.FightPack>();
			float fight_rate = FightRatio();
			Data.FightPack attack_pack = PackData(attack_data, fight_rate);
			Data.FightPack defense_pack = PackData();
			attacks.Add(attack_pack);
			defenses.Add(defense_pack);
			Data.FightPack help_pack = null;
			if(help_data != null)
			{
				// The helper is packed with the same fight_rate as the attacker, so both sides use
				// one ratio.
				help_pack = PackData(help_data, fight_rate);
				defenses.Add(help_pack);
			}
			Conf.FightCalc calc_conf = _tribe_info.FightInfo.CalcFight(attacks, defenses);
			_battle_control.Show(() => { 
				OnSettleClick(back_conf, calc_conf, attack_data, help_data,
				              attack_pack, defense_pack, help_pack);
			});
			// SetHelper is called even when help_data is null.
			_battle_control.SetHelper(help_data)
				.SetAttacks(attacks)
				.SetDefenses(defenses)
				.StartFight(calc_conf);
		}

		/// <summary>
		/// Offers the click.
		/// </summary>
		private void OnOfferClick(int handle, Data.SocialData attack_data)
		{
			// When the advert activity is active, the ad is skipped and the reward path runs as if
			// an ad had paid out.
			if(GameControl.Instance.ActiveManager.IsActive(ActiveType.Advert))
			{
				AdsCallback((int)AdvertType.Reward, handle, attack_data);
			}
			else
			{
				if(!AdsControl.Instance.CanReward())
				{
					// With no reward ad ready, only a prompt is shown; no config is drawn and no
					// state changes.
					_popup_control.SetPrompt(Conf.ConfManager.Instance.ShowInfos["OfferError1"]);
					return;
				}
				AdsControl.Instance.ShowReward((name, type) =>
					{
						// The ad callback's type is cast to int so AdsCallback can compare it with
						// the AdvertType values.
						AdsCallback((int)type, handle, attack_data);
					});
			}
		}

		/// <summary>
		/// Ads the callback.
		/// </summary>
		private void AdsCallback(int kind, int handle, Data.SocialData attack_data)
		{
			// A failed ad shows a prompt and returns before RandomBack, so no response config is
			// used.
			if(kind == (int)AdvertType.FAIL)
			{
				_popup_control.SetPrompt(Conf.ConfManager.Instance.ShowInfos["OfferError2"]);
				return;
			}
			Conf.SocialBack back_conf = RandomBack(handle);
			if(back_conf == null)
			{
				OnClick();
				return;
			}
			HandleBack(back_conf, attack_data);
			float fight_rate = FightRatio();
			// Example: Count 200 and a ratio of 0.25 give a loss of 50, leaving 150. The int cast
			// truncates, so 15 × 0.3 gives 4.
			int loss = (int)(attack_data.Count * fight_rate);
			attack_data.Count -= loss;
			// Unlike the other handlers, this notice sets no close timer; only its show callback
			// leads to OnClick.
			_notice_control.Show(OnClick);
			_notice_control.SetContent(string.Format(back_conf.popup, attack_data.Name));
			_tribe_info.AppendRecord(string.Format(back_conf.record1, 
			                                       _tribe_info.Name.Value, attack_data.Name));
		}

		/// <summary>
		/// Settles the solo fight. The record1 arguments, in order, are the result text, attacker
		/// name, attacker loss and gain, own tribe name and own settle text. SettleSelf is called
		/// last, once the record has been written.
		/// </summary>
		private void OnSettleClick(Conf.SocialBack back_conf, Conf.FightCalc calc_conf,
		                           Data.SocialData attack_data,
		                           Data.FightPack attack_pack,
		                           Data.FightPack defense_pack)
		{
			string attack_desc = string.Format(calc_conf.attack_desc,
			                                    attack_pack.Loss, attack_pack.Gain);
			string defense_desc = SettleData(defense_pack, calc_conf.defense_desc);
			_tribe_info.AppendRecord(string.Format(back_conf.record1, calc_conf.result_desc,
			                                       attack_data.Name, attack_desc,
			                                       _tribe_info.Name.Value, defense_desc), false);
			SettleSelf(defense_pack);
		}

		/// <summary>
		/// Settles the called-help fight. Its record1 puts the own tribe name first, unlike the
		/// solo overload; this works because handle 2 draws a different config.
		/// </summary>
		private void OnSettleClick(Conf.SocialBack back_conf, Conf.FightCalc calc_conf,
		                           Data.SocialData attack_data, Data.SocialData help_data,
		                           Data.FightPack attack_pack, Data.FightPack defense_pack,
		                           Data.FightPack help_pack)
		{
			string attack_desc = string.Format(calc_conf.attack_desc,
			                                    attack_pack.Loss, attack_pack.Gain);
			string defense_desc = SettleData(defense_pack, calc_conf.defense_desc);
			string self_name = _tribe_info.Name.Value;
			if(help_data != null)
			{
				// The helper's settle text uses the three-argument SettleData with the same
				// defense_desc template as the player.
				string help_desc = SettleData(help_data, help_pack, calc_conf.defense_desc);
				_tribe_info.AppendRecord(string.Format(back_conf.record2, 
				                                       self_name, help_data.Name,
				                                       calc_conf.result_desc, 
				                                       attack_data.Name, attack_desc,
				                                       self_name, defense_desc,
				                                       help_data.Name, help_desc), false);
			}
			else
			{
				_tribe_info.AppendRecord(string.Format(back_conf.record1, self_name, 
				                                       calc_conf.result_desc, 
				                       					attack_data.Name, attack_desc,
				                       					self_name, defense_desc), false);
			}
			SettleSelf(defense_pack);
		}

		/// <summary>
		/// Picks the first entry in SocialDict order that qualifies to help. It returns null if the
		/// popup's item id has no help config. The attacker and Status 0 entries are skipped, as
		/// are entries with no help config for their Relation.
		/// </summary>
		private Data.SocialData RandomHelper(Data.SocialData attack_data)
		{
			Conf.ConfManager conf = Conf.ConfManager.Instance;
			int item_id = conf.SocialItems[_popup_info.key].id;
			if(!conf.SocialHelps.ContainsKey(item_id))
			{
				return null;
			}
			int attack_level = conf.GetTribeLevel(attack_data.Count).level;
			foreach(Data.SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
			{
				if(data == attack_data || data.Status == 0)
				{
					continue;
				}
				Conf.SocialHelp conf_help = RandomHelp(item_id, data.Relation);
				if(conf_help == null)
				{
					continue;
				}
				// The helper must not be too far below the attacker. Attacker level 3 and
				// candidate level 2 give -1; with other_limit -1 the candidate passes, with 0 it
				// is skipped.
				if(conf.GetTribeLevel(data.Count).level - attack_level < 
					conf_help.other_limit)
				{
					continue;
				}
				// Only the chosen helper gets the repute and relation change, applied before the
				// fight is computed.
				data.Repute += conf_help.repute;
				data.ChangeRelation(conf_help.relation);
				return data;
			}
			return null;
		}
	}
}
