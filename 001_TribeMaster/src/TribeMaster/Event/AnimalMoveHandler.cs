/*
 * Handles the animal-move event with two choices. Refusing applies the configured outcome and
 * records it. Agreeing also applies it, then picks a result by the tribe's strength, adds the
 * result's effects for the same number of days, computes casualties and shows a notice. Dismissing
 * the notice with casualties removes members and opens reallocation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
	public class AnimalMoveHandler : ActivityEventHandler
	{
		private NoticeControl _notice_control;
		private AllocControl _alloc_control;
		
		public AnimalMoveHandler (TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control, AllocControl alloc_control) : base(tribe, control, manager)
		{
			_notice_control = notice_control;
			_alloc_control = alloc_control;
			_popup_info = ConfManager.Instance.PopupInfos["AnimalMove"];
		}
		
		protected override void OnHandle (EventInfo info)
		{ 
			base.OnHandle (info); 
			_popup_control.AddButton(_popup_info.first, delegate {
				OnRefuseClick(1);
			}).AddButton(_popup_info.second, delegate {
				OnAgreeClick(2);
			}).FinishShow();
		}
		
		private void OnRefuseClick(int handle)
		{
			EventBack look_conf = RandomBack(handle);
			if (look_conf == null) {
				base.OnClick();
				return;
			}
			HandleBack (look_conf);
			_tribe_info.AppendRecord(string.Format(look_conf.record1, _tribe_info.Name.Value), false);
			base.OnClick ();
		}

		private void OnAgreeClick(int handle)
		{
			EventBack look_conf = RandomBack(handle);
			if (look_conf == null) {
				base.OnClick();
				return;
			}
			// If no result matches, the outcome already applied by HandleBack stays and the event
			// simply finishes.
			int days = HandleBack (look_conf);
			AnimalMove result_conf = CalcResult();
			if (result_conf == null) {
				base.OnClick();
				return;
			}
			ConfManager conf_manager = ConfManager.Instance;
			foreach (var obj in result_conf.effects) {
				_tribe_info.TempInfo.AddTemp (look_conf.effect_field, days, obj.Key, obj.Value);
			}
			// 处理伤亡
			int loss_count = _tribe_info.FightCount * conf_manager.Random(result_conf.down_loss, result_conf.up_loss + 1) / 100;
			string loss_desc = string.Format(result_conf.loss_desc, loss_count);
			_tribe_info.AppendRecord(string.Format(look_conf.record1, _tribe_info.Name.Value, loss_desc), true);
			_notice_control.Show(delegate {
				OnNoticeClick(loss_count);
			});
			_notice_control.SetContent(string.Format(look_conf.popup1, loss_desc, days));
		}
		
		private void OnNoticeClick(int loss_count)
		{
			if (loss_count == 0) {
				base.OnClick();
				return;
			}
			
			// Members are removed from the age section at index 2; then allocation is reset and
			// the allocation form is shown without its close control, with OnClick as its
			// callback.
			_tribe_info.MemberInfo.RandReduce (ConfManager.Instance.SectionAges[2], loss_count);
			_tribe_info.AllocInfo.ResetAlloc ();
			_alloc_control.Show(OnClick);
			_alloc_control.HideClose ();
		}
		
		/// <summary>
		/// Each group is tested only by its first entry's power range, and the first matching group
		/// in enumeration order wins. Within that group, a roll of 0 to 99 walks the weights: with
		/// weights 50, 30 and 20, a roll of 65 passes the first (65 - 50 = 15) and lands in the
		/// second. No matching group, or a roll past the weight total, gives null.
		/// </summary>
		private AnimalMove CalcResult()
		{
			List<AnimalMove> result = null;
			ConfManager conf_manager = ConfManager.Instance;
			float power = _tribe_info.GetSpower ();
			foreach (var objs in conf_manager.AnimalMoves.Values) {
				foreach (AnimalMove anim_move in objs) {
					if (power >= anim_move.down_power &&
					    power <= anim_move.up_power) {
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
			foreach (AnimalMove obj in result) {
				if (rand < obj.weight) {
					return obj;
				}
				rand -= obj.weight;
			}
			return null;
		}
	}
}
