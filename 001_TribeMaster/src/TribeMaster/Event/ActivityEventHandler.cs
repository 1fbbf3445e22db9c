/*
 * Base class for event handlers that turn a player's choice into a configured outcome. RandomBack
 * picks one outcome at random, with equal odds, from those listed for an event key and choice
 * number. HandleBack applies it: repute and chief impact change at once, and each listed effect is
 * added as a temporary effect for a random number of days, which it returns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
	public class ActivityEventHandler : CommonHandler
	{
		public ActivityEventHandler (TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager)
		{ 
		}

		protected int HandleBack(EventBack conf)
		{
			if (conf == null) {
				return 0;
			}
			_tribe_info.Repute.Change (conf.tribe_repute);
			_tribe_info.Cimpact.Change (conf.chief_impact);
			// The upper bound is passed plus one, so down 3 and up 5 give 3, 4 or 5 days.
			int days = ConfManager.Instance.Random (conf.down_days, conf.up_days + 1);
			foreach (var obj in conf.effects) {
				_tribe_info.TempInfo.AddTemp (conf.effect_field, days, obj.Key, obj.Value);
			}
			return days;
		}
		
		protected EventBack RandomBack(int handle)
		{
			ConfManager conf_manager = ConfManager.Instance;
			var back_items = conf_manager.EventBacks[_popup_info.key];
			if (!back_items.ContainsKey(handle)) {
				return null;
			}
			List<EventBack> look_items = back_items[handle];
			return look_items [conf_manager.Random(0, look_items.Count)];
		}

		protected EventBack RandomBack(string key, int handle)
		{
			ConfManager conf_manager = ConfManager.Instance;
			var back_items = conf_manager.EventBacks[key];
			if (!back_items.ContainsKey(handle)) {
				return null;
			}
			List<EventBack> look_items = back_items[handle];
			return look_items [conf_manager.Random(0, look_items.Count)];
		}
	}
}
