using TribeMaster.Data;

namespace TribeMaster.Event
{
    /// <summary>
    /// The same limits as the poison deaths.
    /// </summary>
    public class DeathRiverTrigger : DeathPoisonTrigger
    {
        public DeathRiverTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager, "DeathRiver") { }
    }
}
