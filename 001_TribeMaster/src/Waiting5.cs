// Declarations waiting for issue 5 (README lists them); each body throws until that issue lands.
using UnityEngine;

namespace TribeMaster.Event
{
    public abstract class SocialEventTrigger : CommonTrigger
    {
        public SocialEventTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager) { }
        protected bool CanSocial(TribeMaster.Data.SocialData data, bool a, bool b) { throw new System.NotImplementedException("issue 5"); }
        protected TribeMaster.Conf.SocialCalc CalcEvent(string key, int value) { throw new System.NotImplementedException("issue 5"); }
        protected TribeMaster.Conf.SocialHelp CalcHelp(int id, int repute) { throw new System.NotImplementedException("issue 5"); }
        protected void HandleData(TribeMaster.Data.SocialData data, TribeMaster.Conf.SocialCalc calc) { throw new System.NotImplementedException("issue 5"); }
        protected void HandleData(TribeMaster.Data.SocialData data, TribeMaster.Conf.SocialHelp help) { throw new System.NotImplementedException("issue 5"); }
        protected TribeMaster.Conf.OrdealSocial RandomOrdeal(int ordeal_id, int count) { throw new System.NotImplementedException("issue 5"); }
        protected int RandomGoods(bool social) { throw new System.NotImplementedException("issue 5"); }
        protected int RandomGoods(int limit, bool social) { throw new System.NotImplementedException("issue 5"); }
        protected int RandomTech(bool social) { throw new System.NotImplementedException("issue 5"); }
        protected TribeMaster.Conf.BehitItem RandomBehit() { throw new System.NotImplementedException("issue 5"); }
        protected TribeMaster.Conf.BehitLoss RandomLoss(int count) { throw new System.NotImplementedException("issue 5"); }
    }
    public class RefugeeJoinTrigger : SpecialEventTrigger
    {
        public RefugeeJoinTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager) { throw new System.NotImplementedException("issue 5"); }
    }
    public class FigureOddityTrigger : SpecialEventTrigger
    {
        public FigureOddityTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager) { throw new System.NotImplementedException("issue 5"); }
    }
    public class FigureAwakeTrigger : SpecialEventTrigger
    {
        public FigureAwakeTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager) { throw new System.NotImplementedException("issue 5"); }
    }
    public class ChiefOddityTrigger : SpecialEventTrigger
    {
        public ChiefOddityTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager) { throw new System.NotImplementedException("issue 5"); }
    }
    public class ChiefSeekerTrigger : SpecialEventTrigger
    {
        public ChiefSeekerTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager) { throw new System.NotImplementedException("issue 5"); }
    }
    public class DeathPoisonTrigger : SpecialEventTrigger
    {
        public DeathPoisonTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager) { throw new System.NotImplementedException("issue 5"); }
    }
    public class DeathRiverTrigger : SpecialEventTrigger
    {
        public DeathRiverTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager) { throw new System.NotImplementedException("issue 5"); }
    }
    public class DeathHuntTrigger : SpecialEventTrigger
    {
        public DeathHuntTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager) { throw new System.NotImplementedException("issue 5"); }
    }
    public class DeathCollectTrigger : SpecialEventTrigger
    {
        public DeathCollectTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager) { throw new System.NotImplementedException("issue 5"); }
    }
    public class HuntHarvestTrigger : SpecialEventTrigger
    {
        public HuntHarvestTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager) { throw new System.NotImplementedException("issue 5"); }
    }
    public class CollectHarveTrigger : SpecialEventTrigger
    {
        public CollectHarveTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager) { throw new System.NotImplementedException("issue 5"); }
    }
    public class FarmDamageTrigger : SpecialEventTrigger
    {
        public FarmDamageTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager) { throw new System.NotImplementedException("issue 5"); }
    }
    public class BreedDamageTrigger : SpecialEventTrigger
    {
        public BreedDamageTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager) { throw new System.NotImplementedException("issue 5"); }
    }
}
