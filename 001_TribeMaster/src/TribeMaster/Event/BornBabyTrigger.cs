/*
 * Each run decides whether the tribe has babies. It stops once the birth quota is used up, then
 * rolls the birth rate looked up from the tribe's physique interval. If the roll passes, it draws
 * a birth count and queues a "BornBaby" event carrying that count.
 */
using System;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
	// 部落人口生育触发器
	public class BornBabyTrigger : CommonTrigger
	{
		public BornBabyTrigger(TribeInfo tribe, IEventManager manager):
			base(tribe, manager)
		{
		}

		// 触发新生儿事件
		protected override void OnWork() {
			// 生育限制人数=部落控制规模
			int sum = _tribe_info.MemberInfo.BornLimit;
			int count = _tribe_info.MemberInfo.BornCount;
			int r_count = sum - count;
			if(r_count <= 0) {
				return;
			}
			ConfManager conf_manager = ConfManager.Instance;
			// 生育率
			TribePhysic tribe_physic = conf_manager.GetTribePhysic(_tribe_info.Physic.Intv);
			// born_rate works as a percent: births go ahead only when the 0 to 99 draw falls below
			// it.
			if(tribe_physic.born_rate <= conf_manager.Random(0, 100)) {
				return;
			}
			// 生育量
			// 最小产生规模 = 部落控制总人数 / 6
			// 最大产生规模 = 部落控制总人数 / 2
			int min_count = sum / 6;
			int max_count = sum / 2;
			// Clamp the range. For example, BornLimit 30 and BornCount 25 give r_count 5, min 5
			// and max 15; max clamps to 5, so exactly 5 are born. The floor of 1 covers small
			// tribes: with sum 4, min becomes 1 and max stays 2.
			if(max_count > r_count) {
				max_count = r_count;
			} else if(max_count == 0) {
				max_count = 1;
			}
			if(min_count > max_count) {
				min_count = max_count;
			} else if(min_count == 0) {
				min_count = 1;
			}
			// 出生随机数
			int data = conf_manager.Random(min_count, max_count+1);
			// 推送新生儿事件
			EventInfo evt = _event_manager.AllocEvent();
			evt._name = "BornBaby";
			evt._args["count"] = data;
			_event_manager.AppendEvent(evt);
		}
	}
}
