/*
 * Makes one social entry attack another and raises one of three events. "SocialFightR" is sent
 * when the defender's Relation reaches resort_limit. Otherwise "SocialFightH" is sent if a third
 * entry helps, or plain "SocialFight" if none does. Attackers are scanned in dictionary order. For
 * each one that passes CanSocial(true, true) and gets a CalcEvent row for its Repute, a defender
 * pool is built from entries it outranks by at least other_limit levels, and one defender is drawn
 * at random. HandleData is applied to the attacker, and also to the helper when one is found. The
 * first attacker with a non-empty pool ends the run.
 */
namespace TribeMaster.Event
{
    public class SocialFightTrigger : SocialEventTrigger
    {
        public SocialFightTrigger(TribeMaster.Data.TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            int attack_level = 0;
            TribeMaster.Conf.SocialCalc calc;
            string key = "SocialFight";
            TribeMaster.Conf.ConfManager conf_manager = TribeMaster.Conf.ConfManager.Instance;
            // The list is reused across attackers and cleared before each pool is built.
            System.Collections.Generic.List<TribeMaster.Data.SocialData> defense_items = new System.Collections.Generic.List<TribeMaster.Data.SocialData>();
            int current_year = _tribe_info.TimeManager.CurrentYear;
            foreach (TribeMaster.Data.SocialData attack_item in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (CanSocial(attack_item, true, true) == false)
                {
                    continue;
                }
                // Attackers are chosen by Repute, unlike most social triggers, which use Relation.
                calc = CalcEvent(key, attack_item.Repute);
                if (calc == null)
                {
                    continue;
                }
                defense_items.Clear();
                attack_level = conf_manager.GetTribeLevel(attack_item.Count).level;
                foreach (TribeMaster.Data.SocialData defense_item in _tribe_info.SocialInfo.SocialDict.Values)
                {
                    if (CanSocial(defense_item, false, true) == false)
                    {
                        continue;
                    }
                    // Example: an attacker at level 5 with other_limit 2 keeps defenders at level
                    // 3 or below, since 5 - 3 = 2 is not below 2.
                    if (attack_level - conf_manager.GetTribeLevel(defense_item.Count).level < calc.other_limit)
                    {
                        continue;
                    }
                    defense_items.Add(defense_item);
                }

                // An attacker with no eligible defenders consumes nothing, because HandleData has
                // not run yet, and the scan moves on.
                if (defense_items.Count > 0)
                {
                    HandleData(attack_item, calc);
                    TribeMaster.Data.SocialData defender = defense_items[conf_manager.Random(0, defense_items.Count)];
                    // The resort check uses the defender's Relation, not the attacker's.
                    if (defender.Relation >= calc.resort_limit)
                    {
                        EventInfo info = _event_manager.AllocEvent();
                        info._name = "SocialFightR";
                        info._args["attack_id"] = attack_item.ID;
                        info._args["defense_id"] = defender.ID;
                        _event_manager.AppendEvent(info);
                    }
                    else
                    {
                        TribeMaster.Data.SocialData help_item = RandomHelper(calc.id, attack_item, defender);
                        if (help_item == null)
                        {
                            EventInfo info = _event_manager.AllocEvent();
                            info._name = "SocialFight";
                            info._args["attack_id"] = attack_item.ID;
                            info._args["defense_id"] = defender.ID;
                            _event_manager.AppendEvent(info);
                            
                        }
                        else
                        {
                            EventInfo info = _event_manager.AllocEvent();
                            info._name = "SocialFightH";
                            info._args["attack_id"] = attack_item.ID;
                            info._args["defense_id"] = defender.ID;
                            info._args["help_id"] = help_item.ID;
                            _event_manager.AppendEvent(info);
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the first entry, other than the attacker and the defender, that passes
        /// CanSocial(false, true), gets a CalcHelp row for its Repute, and is at least
        /// help.other_limit levels above the attacker. HandleData is applied to it before it is
        /// returned, and null means no helper.
        /// </summary>
        private TribeMaster.Data.SocialData RandomHelper(int id, TribeMaster.Data.SocialData attack_item, TribeMaster.Data.SocialData defense_item)
        {
            TribeMaster.Conf.SocialHelp help;
            TribeMaster.Conf.ConfManager conf_manager = TribeMaster.Conf.ConfManager.Instance;
            int attack_level = conf_manager.GetTribeLevel(attack_item.Count).level;
            foreach (TribeMaster.Data.SocialData help_item in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (help_item == attack_item || help_item == defense_item)
                {
                    continue;
                }
                if (CanSocial(help_item, false, true) == false)
                {
                    continue;
                }
                help = CalcHelp(id, help_item.Repute);
                if (help == null)
                {
                    continue;
                }

                // Example: attacker level 3 and helper level 5 with other_limit 1 gives 2 >= 1, so
                // this helper qualifies. A helper level of 3 would need other_limit 0 or below.
                if (conf_manager.GetTribeLevel(help_item.Count).level - attack_level < help.other_limit)
                {
                    continue;
                }
                HandleData(help_item, help);
                return help_item;
            }
            return null;
        }
    }
}
