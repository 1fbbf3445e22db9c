using TribeMaster.Data;

namespace TribeMaster.Event
{
    /// <summary>
    /// The same limits as the hunt deaths, for the collectors (job 3).
    /// </summary>
    public class DeathCollectTrigger : DeathHuntTrigger
    {
        public DeathCollectTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager, "DeathCollect", 3) { }
    }
}
