/*
 * Handles a beast arriving, with up to four choices. OnHandle reads the beast item and the social
 * tribe named by the event arguments, fills the popup and records the arrival. Befriending and
 * ignoring keep the beast present for a number of days. Expelling and killing resolve a fight
 * whose outcome depends on the ratio of tribe power to beast power, and any casualties end in
 * reallocation through OnNoticeClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
	public class BeastComeHandler : ActivityEventHandler
	{
		private NoticeControl _notice_control;
		private AllocControl _alloc_control;
		
		public BeastComeHandler (TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control, AllocControl alloc_control) : base(tribe, control, manager)
		{
			_notice_control = notice_control;
			_alloc_control = alloc_control;
			_popup_info = ConfManager.Instance.PopupInfos["BeastCome"];
		}

		protected override void OnHandle (EventInfo info)
		{ 
			base.OnHandle (info); 
			// Both arguments must be present and print as integers, or this throws.
			int beast_item_id = int.Parse(info._args ["id"].ToString());
			int tribe_id = int.Parse(info._args["tribe_id"].ToString());
			BeastItem item_conf = ConfManager.Instance.BeastItem1s[beast_item_id];
			BeastKind kind_conf = ConfManager.Instance.BeastKinds[item_conf.kind];
			SocialData tribe_conf = _tribe_info.SocialInfo.GetSocial (tribe_id);
			string occur_desc = string.Format(kind_conf.occur_desc, tribe_conf.Name);
			_popup_control.SetContent (string.Format(_popup_info.content, kind_conf.name, item_conf.name, item_conf.power, kind_conf.desc, occur_desc)); 
			// The first choice appears only for kinds with a positive ident, while the other three
			// always appear; each button passes its choice number to RandomBack.
			if (kind_conf.ident > 0) {
				_popup_control.AddButton (_popup_info.first, delegate {
					OnKindClick(1, item_conf);
				});
			}
			_popup_control.AddButton(_popup_info.second, delegate {
				OnIgnoreClick(2, item_conf);
			}).AddButton(_popup_info.third, delegate { 
				OnExpelClick(3, item_conf);
			}).AddButton(_popup_info.fourth, delegate { 
				OnKillClick(4, item_conf);
			}).FinishShow();
			_tribe_info.AppendRecord(string.Format(_popup_info.record, kind_conf.name, item_conf.name, _tribe_info.Name.Value), true);
		}

		private void OnKindClick(int handle, BeastItem item_conf)
		{
			EventBack look_conf = RandomBack (handle);
			if (look_conf == null) {
				base.OnClick ();
				return;
			}
			HandleBack (look_conf);
			BeastKind kind_conf = ConfManager.Instance.BeastKinds [item_conf.kind];
			// Befriending doubles the rolled stay, so 3 to 5 days become 6, 8 or 10.
			int days = ConfManager.Instance.Random (item_conf.down_days, item_conf.up_days + 1) * 2;
			_tribe_info.BeastInfo.AddCome (item_conf.id, days);
			_tribe_info.AppendRecord (string.Format (look_conf.record1, _tribe_info.Name.Value, days, item_conf.effect_desc), false);
			_notice_control.Show (delegate {
				OnClick ();
			});
			_notice_control.SetContent (string.Format (look_conf.popup1, days, item_conf.effect_desc));
		}
		
		private void OnIgnoreClick(int handle, BeastItem item_conf)
		{
			EventBack look_conf = RandomBack (handle);
			if (look_conf == null) {
				base.OnClick ();
				return;
			}
			HandleBack (look_conf);
			// Ignoring keeps the rolled stay as it is, without doubling.
			int days = ConfManager.Instance.Random (item_conf.down_days, item_conf.up_days + 1);
			_tribe_info.BeastInfo.AddCome (item_conf.id, days);
			_tribe_info.AppendRecord (string.Format (look_conf.record1, _tribe_info.Name.Value, days, item_conf.effect_desc), false);
			_notice_control.Show (delegate {
				OnClick ();
			});
			_notice_control.SetContent (string.Format (look_conf.popup1, days, item_conf.effect_desc));
		}
		
		private void OnExpelClick(int handle, BeastItem item_conf)
		{
			EventBack look_conf = RandomBack (handle);
			if (look_conf == null) {
				base.OnClick ();
				return;
			}
			HandleBack (look_conf);
			// CalcFight runs after HandleBack, so when no fight outcome is found, the applied
			// outcome stays and the event just finishes.
			BeastFight fight_conf = CalcFight(handle, item_conf);
			if (fight_conf == null) {
				base.OnClick ();
				return;
			}
			ConfManager conf_manager = ConfManager.Instance;
			// The loss is a truncated percentage of the fighting count; for example, 30 fighters
			// at 10 percent lose 3.
			int loss_count = _tribe_info.FightCount * conf_manager.Random(fight_conf.down_loss, fight_conf.up_loss + 1) / 100;
			string loss_desc = string.Format(fight_conf.loss_desc, loss_count);
			BeastKind kind_conf = ConfManager.Instance.BeastKinds[item_conf.kind];
			// A positive result drives the beast out. Otherwise it stays for half the rolled days
			// if its ident is positive (integer halving, so 5 becomes 2), or for double if
			// negative.
			if (fight_conf.result > 0) {
				_tribe_info.BeastInfo.AddExpel (item_conf.id);
				_tribe_info.AppendRecord (string.Format (look_conf.record1, _tribe_info.Name.Value, loss_desc), false);
				_notice_control.Show (delegate {
					OnNoticeClick (loss_count);
				});
				_notice_control.SetContent (string.Format (look_conf.popup1, loss_desc, kind_conf.out_desc));
			} else {
				int days = conf_manager.Random (item_conf.down_days, item_conf.up_days + 1);
				if (kind_conf.ident > 0) {
					days /= 2;
				} else if (kind_conf.ident < 0) {
					days *= 2;
				} 
				_tribe_info.BeastInfo.AddCome (item_conf.id, days);
				_tribe_info.AppendRecord (string.Format (look_conf.record2, _tribe_info.Name.Value, loss_desc), false);
				_notice_control.Show (delegate {
					OnNoticeClick (loss_count);
				});
				_notice_control.SetContent (string.Format(look_conf.popup2, loss_desc));
			}
		}
		
		private void OnKillClick(int handle, BeastItem item_conf)
		{
			EventBack look_conf = RandomBack (handle);
			if (look_conf == null) {
				base.OnClick ();
				return;
			}
			HandleBack (look_conf);
			BeastFight fight_conf = CalcFight (handle, item_conf);
			if (fight_conf == null) {
				base.OnClick ();
				return;
			}
			ConfManager conf_manager = ConfManager.Instance;
			int loss_count = _tribe_info.FightCount * conf_manager.Random(fight_conf.down_loss, fight_conf.up_loss + 1) / 100;
			string loss_desc = string.Format(fight_conf.loss_desc, loss_count);
			BeastKind kind_conf = ConfManager.Instance.BeastKinds[item_conf.kind];
			// A win adds one beast kill plus one kill in the category chosen by the sign of the
			// kind's ident, then applies the kind's death rewards to fortune, physic, wisdom and
			// talent.
			if (fight_conf.result > 0) {
				// 成就
				GameControl.Instance.AchievManager.AddStat(Stat.Beast, 1);
				if (kind_conf.ident < 0) {
					GameControl.Instance.AchievManager.AddStat(Stat.Attack, 1);
				} else if (kind_conf.ident > 0) {
					GameControl.Instance.AchievManager.AddStat(Stat.Assist, 1);
				} else {
					GameControl.Instance.AchievManager.AddStat(Stat.Neutral, 1);
				}
				_tribe_info.BeastInfo.AddDeath (item_conf.id);
				_tribe_info.Fortune.Change (kind_conf.die_fortune);
				_tribe_info.Physic.Change (kind_conf.die_physic);
				_tribe_info.Wisdom.Change (kind_conf.die_wisdom);
				_tribe_info.FigureInfo.AddTalent (kind_conf.die_talent);
				_tribe_info.AppendRecord (string.Format (look_conf.record1, _tribe_info.Name.Value, loss_desc), false);
				_notice_control.Show (delegate {
					OnNoticeClick (loss_count);
				});
				_notice_control.SetContent (string.Format (look_conf.popup1, loss_desc, kind_conf.die_desc));
			} else {
				_tribe_info.AppendRecord (string.Format (look_conf.record2, _tribe_info.Name.Value, loss_desc), false);
				_notice_control.Show (delegate {
					OnNoticeClick (loss_count);
				});
				_notice_control.SetContent (string.Format(look_conf.popup2, loss_desc));
			}
		}
		
		/// <summary>
		/// Picks a fight outcome for the choice number. Each group is tested only by its first
		/// entry's ratio range, the first match in enumeration order wins, and a roll of 0 to 99
		/// walks that group's weights: with weights 70 and 30, a roll of 80 skips the first (80 -
		/// 70 = 10) and picks the second. A missing table for the choice, no matching group, or a
		/// roll past the weight total all give null.
		/// </summary>
		private BeastFight CalcFight(int handle, BeastItem item_conf)
		{
			ConfManager conf_manager = ConfManager.Instance;
			if (!conf_manager.BeastFights.ContainsKey(handle)) {
				return null;
			}
			List<BeastFight> result = null;
			float scale = _tribe_info.Power.Value / item_conf.power;
			foreach (var objs in conf_manager.BeastFights[handle].Values) {
				foreach (BeastFight fight in objs) {
					if (scale >= fight.down_ratio && scale <= fight.up_ratio) {
						result = objs;
					}
					break;
				}
				if (result != null) {
					break;
				}
			}
			if (result == null) {
				return null;
			}
			int rand = conf_manager.Random(0, 100);
			foreach (BeastFight obj in result) {
				if (rand < obj.weight) {
					return obj;
				}
				rand -= obj.weight;
			}
			return null;
		}
		
		/// <summary>
		/// A loss of zero or less finishes at once. Otherwise that many members are removed from
		/// the age section at index 2, allocation is reset, and the allocation form is shown
		/// without its close control, with OnClick as its callback.
		/// </summary>
		private void OnNoticeClick(int loss_count)
		{
			if (loss_count <= 0) {
				base.OnClick();
				return;
			}
			
			_tribe_info.MemberInfo.RandReduce (ConfManager.Instance.SectionAges[2], loss_count);
			_tribe_info.AllocInfo.ResetAlloc ();
			_alloc_control.Show(OnClick);
			_alloc_control.HideClose ();
		}
	}
}
