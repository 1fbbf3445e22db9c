/*
 * Tries to start one special tribe situation per run, filtering conditions the same way as the
 * figure trigger. For the first entry that passes its chance roll, it adds a social entry and
 * records both the condition and the tribe custom as having happened. It then queues a
 * "TribeCustom" event with the social entry's ID and the condition ID.
 */
using System;
using System.Collections.Generic;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
	// 部落特殊情况触发器
	public class TribeCustomTrigger : CommonTrigger {
		public TribeCustomTrigger(TribeInfo tribe, IEventManager manager):
			base(tribe, manager)
		{ }

		// 尝试触发一个特殊情况
		protected override void OnWork() {
			CustomManager custom_manager = GameControl.Instance.CustomManager;
			// 筛选符合条件的部落特殊情况
			foreach(KeyValuePair<CustomCondt, CustomTribe> kvp in custom_manager.TriggerTribes) {
				// 已发生过的情况不在出发
				if(_tribe_info.RecordInfo.ExistCustomc(kvp.Key.ID))
					continue;
				// 部落规模条件
				if(kvp.Key.Count > _tribe_info.TotalCount)
					continue;
				// 富足度条件
				if(kvp.Key.Fortune > _tribe_info.Fortune.Value)
					continue;
				// 交流度条件
				if(kvp.Key.Timpact > _tribe_info.Timpact.Value)
					continue;
				// 文化度条件
				if(kvp.Key.Cimpact > _tribe_info.Cimpact.Value)
					continue;
				// 声望度条件
				if(kvp.Key.Repute > _tribe_info.Repute.Value)
					continue;
				// 体质度条件
				if(kvp.Key.Physic > _tribe_info.Physic.Value)
					continue;
				// 智慧度条件
				if(kvp.Key.Wisdom > _tribe_info.Wisdom.Value)
					continue;
				// 武力度条件
				if(kvp.Key.Power > _tribe_info.Power.Value)
					continue;
				// 发生过的部落事件条件
				if(kvp.Key.Customt > 0 && !_tribe_info.RecordInfo.ExistCustomt(kvp.Key.Customt))
					continue;
				// A Customf of 0 or less skips this prerequisite, just as a zero Customt skips the
				// one above.
				if(kvp.Key.Customf > 0 && !_tribe_info.RecordInfo.ExistCustomf(kvp.Key.Customf))
					continue;
				// 随机发生几率
				if(ConfManager.Instance.Random(0, 100) >= kvp.Key.Chance)
					continue;
				// 添加特殊情况
				SocialData social = _tribe_info.SocialInfo.AddSocial(kvp.Value);
				// 记录事件发生
				_tribe_info.RecordInfo.AddCustomc(kvp.Key.ID);
				// Recording the condition ID just above makes the ExistCustomc check skip this
				// entry on later runs. Recording the tribe custom ID here is what the Customt
				// prerequisites of other conditions look up.
				_tribe_info.RecordInfo.AddCustomt(kvp.Value.ID);
				// 推送事件
				EventInfo evt = _event_manager.AllocEvent();
				evt._name = "TribeCustom";
				evt._args["id"] = social.ID;
				evt._args["custom_id"] = kvp.Key.ID;
				_event_manager.AppendEvent(evt);
				break;
			}
		}
	}
}
