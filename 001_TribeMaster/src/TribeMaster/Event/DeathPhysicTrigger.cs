/*
 * Decides deaths tied to the tribe's physique. It stops when the death quota is used up or the
 * death-rate roll fails. Otherwise it picks the first age section among 3, 1 and 2 that has
 * members, draws a count, and queues a "DeathPhysic" event with that section and count.
 */
using System;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
	// 部落人口体质死亡触发器
	public class DeathPhysicTrigger : CommonTrigger
	{
		public DeathPhysicTrigger(TribeInfo tribe, IEventManager manager):
			base(tribe, manager)
		{
		}

		// 触发死亡事件
		protected override void OnWork() {
			// 死亡限制人数=控制规模
			int sum = _tribe_info.MemberInfo.DeathLimit;
			int count = _tribe_info.MemberInfo.DeathCount;
			int r_count = sum - count;
			if(r_count <= 0) {
				return;
			}
			ConfManager conf_manager = ConfManager.Instance;
			// 死亡率
			TribePhysic tribe_physic = conf_manager.GetTribePhysic(_tribe_info.Physic.Intv);
			if(tribe_physic.death_rate <= conf_manager.Random(0, 100)) {
				return;
			}
			// 死亡年龄段按顺序尝试: 3, 1, 2
			// 死亡规模
			// 最小规模 = 部落控制总人数量 / 10
			// 最大规模 = 部落控制总人数量 / 4
			int type = 3;
			// AgeHandle also lowers r_count to the chosen section's size, so the draw never
			// exceeds the members in it.
			if(!AgeHandle(type, ref r_count)) {
				type = 1;
				if(!AgeHandle(type, ref r_count)) {
					type = 2;
					if(!AgeHandle(type, ref r_count)) {
						return;
					}
				}
			}
			// For example, DeathLimit 40 and DeathCount 30 give r_count 10. A section of 4 cuts
			// that to 4, so min 4 and max 10 both clamp to 4.
			int min_count = sum / 10;
			int max_count = sum / 4;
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
			// 死亡随机数
			int data = conf_manager.Random(min_count, max_count+1);
			// 推送死亡事件
			EventInfo evt = _event_manager.AllocEvent();
			evt._name = "DeathPhysic";
			evt._args["type"] = type;
			evt._args["count"] = data;
			_event_manager.AppendEvent(evt);
		}
		private bool AgeHandle(int type, ref int can_count) {
			int count = _tribe_info.MemberInfo.GetCount(ConfManager.Instance.SectionAges[type]);
			if(count > 0) {
				if(count < can_count)
					can_count =  count;
				return true;
			}
			return false;
		}
	}
}
