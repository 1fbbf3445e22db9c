/*
 * Tries to start one special figure situation per run. It goes through the configured figure
 * conditions in enumeration order and skips any already recorded or whose thresholds the tribe has
 * not reached. It then rolls each remaining entry's chance. The first entry that passes adds its
 * figure and queues a "FigureCustom" event with the new figure's ID and the condition ID.
 */
using System;
using System.Collections.Generic;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
	// 人物特殊情况触发器
	public class FigureCustomTrigger : CommonTrigger {
		public FigureCustomTrigger(TribeInfo tribe, IEventManager manager):
			base(tribe, manager)
		{ }

		// 尝试触发一个特殊情况
		protected override void OnWork() {
			// Every stat condition is a minimum the tribe's value must reach. Chance is a percent
			// that passes when the 0 to 99 draw falls below it.
			CustomManager custom_manager = GameControl.Instance.CustomManager;
			// 筛选符合条件的人物特殊情况
			foreach(KeyValuePair<CustomCondt, CustomFigure> kvp in custom_manager.TriggerFigures) {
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
				// As with Customt, a Customf of 0 or less means no prerequisite is needed.
				if(kvp.Key.Customf > 0 && !_tribe_info.RecordInfo.ExistCustomf(kvp.Key.Customf))
					continue;
				// 随机发生几率
				if(ConfManager.Instance.Random(0, 100) >= kvp.Key.Chance)
					continue;
				// 添加特殊情况
				FigureData figure = _tribe_info.FigureInfo.AddFigure(kvp.Value);
				// 推送事件
				EventInfo evt = _event_manager.AllocEvent();
				evt._name = "FigureCustom";
				evt._args["id"] = figure.ID;
				evt._args["custom_id"] = kvp.Key.ID;
				_event_manager.AppendEvent(evt);
				break;
			}
		}
	}
}
