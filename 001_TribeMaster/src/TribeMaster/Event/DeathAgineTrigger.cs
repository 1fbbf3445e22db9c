/*
 * Counts deaths from old age for the tribe's medical level and queues a "DeathAgine" event with
 * the count and the age limit, unless no one dies.
 */
using System;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
	// 部落人口衰老死亡触发器
	public class DeathAgineTrigger : CommonTrigger
	{
		public DeathAgineTrigger(TribeInfo tribe, IEventManager manager):
			base(tribe, manager)
		{
		}

		protected override void OnWork() {
			ConfManager conf_manager = ConfManager.Instance;
			// 获取死亡概率
			DeathAgine death = conf_manager.GetDeathAgine((int)_tribe_info.GetMedical());
			if(death == null) {
				return;
			}
			int count = 0;
			SectionAge section = conf_manager.SectionAges[3];
			// down_limit - age_limit
			int age_count = _tribe_info.MemberInfo.GetCount(section.down_limit, death.age_limit);
			// Members from the section's lower bound up to age_limit each die with a death_rate
			// percent chance. Members above age_limit up to the section's upper bound all die. For
			// example, 10 and 3 members at rate 20 give about 2 plus 3.
			for(int i=0; i < age_count; i++) {
				if(conf_manager.Random(0, 100) < death.death_rate)
					count ++;
			}
			// death.age_limit+1 - up_limit
			count += _tribe_info.MemberInfo.GetCount(death.age_limit+1, section.up_limit);
			if(count == 0) {
				return;
			}
			// 推送死亡事件
			EventInfo evt = _event_manager.AllocEvent();
			evt._name = "DeathAgine";
			evt._args["count"] = count;
			evt._args["limit"] = death.age_limit;
			_event_manager.AppendEvent(evt);
		}
	}
}
