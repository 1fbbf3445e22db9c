/*
 * Three death triggers share one routine and differ only in the ordeal death type they accept and
 * the event name they queue. Each returns early when the tribe has used up its death allowance,
 * when a started ordeal names another death type, or when a random roll fails the ordeal's death
 * rate. It then picks the first age section that has members, in the order 3, 1, 2. It caps the
 * deaths at that section's size and at the remaining allowance. Finally it queues an event with
 * the section type and a random death count taken from a range derived from the limit.
 */
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event {

    public class DeathColdTrigger : CommonTrigger {

        public DeathColdTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager) {

        }

        protected override void OnWork() {
            int limit = _tribe_info.MemberInfo.DeathLimit;
            int count = _tribe_info.MemberInfo.DeathCount;
            // Remaining allowance: a limit of 30 with 10 deaths so far leaves 20; a result of 0 or
            // less ends here.
            int can_count = limit - count;
            if(can_count <= 0) {
                return;
            }
            var start_ordeal = _tribe_info.OrdealInfo.GetStartOrdeal();
            // Without a started ordeal every death trigger may fire; with one, only the trigger
            // matching its death type continues.
            if (start_ordeal != null && start_ordeal.death_type != (int)OrdealDeathType.COLD) {
                return;
            }
            var conf = ConfManager.Instance;
            // Continues only when the death rate exceeds the roll, so a rate of 0 never passes and
            // a higher rate passes more rolls.
            if(_tribe_info.OrdealInfo.GetDeathRate() <= conf.Random(0, 100)) {
                return;
            }
            // Tries age section 3, then 1, then 2; the first with members is chosen and can_count
            // shrinks to its size, and if all three are empty no event is queued.
            int type = 3;
            if (!AgeHandle(type, ref can_count)) {
                type = 1;
                if (!AgeHandle(type, ref can_count)) {
                    type = 2;
                    if (!AgeHandle(type, ref can_count)) {
                        return;
                    }
                }                
            }
            // The range runs from a tenth to a sixth of the limit, clamped. Limit 60 with 4 left
            // gives min 6 and max 10, then max 4 and min 4, so exactly 4 die. Limit 4 gives 0 and
            // 0, which are raised to 1 and 1.
            int min = limit / 10;
            int max = limit / 6;
            // Once max is clamped to can_count it is at least 1, because can_count is positive
            // here; that is why the zero check only runs in the other branch.
            if (max > can_count) {
                max = can_count;
            }
            else if(max == 0) {
                max = 1;
            }
            if(min> max) {
                min = max;
            }
            else if(min == 0) {
                min = 1;
            }
            var e = _event_manager.AllocEvent();
            e._name = "DeathCold";
            e._args["type"] = type;
            // max + 1 is passed so that max itself can be drawn.
            e._args["count"] = conf.Random(min, max+1); 

            _event_manager.AppendEvent(e);
        }

        /// <summary>
        /// Looks up the member count of the age section configured for type. It returns false for
        /// an empty section; otherwise it lowers can_count to that count when the count is smaller
        /// and returns true.
        /// </summary>
        private bool AgeHandle(int type, ref int can_count) {
            var count = _tribe_info.MemberInfo.GetCount(ConfManager.Instance.SectionAges[type]);
            if(count > 0) {
                if(count < can_count) {
                    can_count = count;
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Same flow as the cold trigger, but gated on the plague death type and queuing DeathPlague.
    /// </summary>
    public class DeathPlagueTrigger : CommonTrigger {

        public DeathPlagueTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager) {

        }

        protected override void OnWork() {
            int limit = _tribe_info.MemberInfo.DeathLimit;
            int count = _tribe_info.MemberInfo.DeathCount;
            int can_count = limit - count;
            if (can_count <= 0) {
                return;
            }
            var start_ordeal = _tribe_info.OrdealInfo.GetStartOrdeal();
            if (start_ordeal != null && start_ordeal.death_type != (int)OrdealDeathType.PLAGUE) {
                return;
            }
            var conf = ConfManager.Instance;
            if (_tribe_info.OrdealInfo.GetDeathRate() <= conf.Random(0, 100)) {
                return;
            }
            int type = 3;
            if (!AgeHandle(type, ref can_count)) {
                type = 1;
                if (!AgeHandle(type, ref can_count)) {
                    type = 2;
                    if (!AgeHandle(type, ref can_count)) {
                        return;
                    }
                }
            }
            // Same count range as the cold trigger: a limit of 12 gives min 1 and max 2.
            int min = limit / 10;
            int max = limit / 6;
            if (max > can_count) {
                max = can_count;
            }
            else if (max == 0) {
                max = 1;
            }
            if (min > max) {
                min = max;
            }
            else if (min == 0) {
                min = 1;
            }
            var e = _event_manager.AllocEvent();
            e._name = "DeathPlague";
            e._args["type"] = type;
            e._args["count"] = conf.Random(min, max + 1);

            _event_manager.AppendEvent(e);
        }

        /// <summary>
        /// Same section lookup and clamp as in the cold trigger.
        /// </summary>
        private bool AgeHandle(int type, ref int can_count) {
            var count = _tribe_info.MemberInfo.GetCount(ConfManager.Instance.SectionAges[type]);
            if (count > 0) {
                if (count < can_count) {
                    can_count = count;
                }
                return true;
            }
            return false;
        }
    }


    /// <summary>
    /// Same flow as the cold trigger, but gated on the beast death type and queuing DeathBeast.
    /// </summary>
    public class DeathBeastTrigger : CommonTrigger {

        public DeathBeastTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager) {

        }

        protected override void OnWork() {
            int limit = _tribe_info.MemberInfo.DeathLimit;
            int count = _tribe_info.MemberInfo.DeathCount;
            int can_count = limit - count;
            if (can_count <= 0) {
                return;
            }
            var start_ordeal = _tribe_info.OrdealInfo.GetStartOrdeal();
            if (start_ordeal != null && start_ordeal.death_type != (int)OrdealDeathType.BEAST) {
                return;
            }
            var conf = ConfManager.Instance;
            if (_tribe_info.OrdealInfo.GetDeathRate() <= conf.Random(0, 100)) {
                return;
            }
            int type = 3;
            if (!AgeHandle(type, ref can_count)) {
                type = 1;
                if (!AgeHandle(type, ref can_count)) {
                    type = 2;
                    if (!AgeHandle(type, ref can_count)) {
                        return;
                    }
                }
            }
            // Limit 100 with 50 left gives min 10 and max 16, so 10 to 16 members die.
            int min = limit / 10;
            int max = limit / 6;
            if (max > can_count) {
                max = can_count;
            }
            else if (max == 0) {
                max = 1;
            }
            if (min > max) {
                min = max;
            }
            else if (min == 0) {
                min = 1;
            }
            var e = _event_manager.AllocEvent();
            e._name = "DeathBeast";
            e._args["type"] = type;
            e._args["count"] = conf.Random(min, max + 1);

            _event_manager.AppendEvent(e);
        }

        /// <summary>
        /// Same section lookup and clamp as in the other two death triggers.
        /// </summary>
        private bool AgeHandle(int type, ref int can_count) {
            var count = _tribe_info.MemberInfo.GetCount(ConfManager.Instance.SectionAges[type]);
            if (count > 0) {
                if (count < can_count) {
                    can_count = count;
                }
                return true;
            }
            return false;
        }
    }
}
