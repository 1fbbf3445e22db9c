/*
 * Shared helpers for event handlers that deal with neighbouring tribes. They check the social an
 * event refers to, roll weighted outcomes, pick or create figures, apply outcome effects, and size
 * and settle fights. Derived handlers roll a SocialBack with RandomBack and pass it to HandleBack,
 * which changes reputation (and the relation, in the overload taking a social) and registers timed
 * effects. Fights go through PackData, which builds a FightPack. SettleData then applies its Loss
 * and Gain either to the tribe's own members or to the other tribe's Count, and formats the result
 * text.
 */
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class SocialEventHandler : CommonHandler
    {
        public SocialEventHandler(TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager){}

        protected override bool OnCheck(EventInfo info)
        {
            if (!base.OnCheck(info))
                return false;
            // Events posted by the tribe triggers carry the new social's ID under "id", and such
            // an event stays valid only while that social's Status is nonzero. Events without an
            // ID pass on the base check alone.
            if ( info._args.ContainsKey("id"))
            {
                // The argument is read back through ToString, so the boxed value stored by the
                // triggers parses as an int.
                int id = int.Parse(info._args["id"].ToString());
                SocialData data = _tribe_info.SocialInfo.GetSocial(id);
                return data.Status != 0;
            }
            return true;
        }

        protected SocialBack RandomBack(int handle)
        {
            ConfManager conf = ConfManager.Instance;
            // Outcomes are keyed first by the current popup's key and then by the chosen handle.
            // If either level is missing the result is null, which HandleBack turns into 0 days.
            if (!conf.SocialBacks.ContainsKey(_popup_info.key))
                return null;
            if (!conf.SocialBacks[_popup_info.key].ContainsKey(handle))
                return null;
            List<SocialBack> list_back = conf.SocialBacks[_popup_info.key][handle];
            // Weights are read as shares of 100. Example with weights 30 and 50: rand 45 picks the
            // second (45-30=15 < 50). Rand 85 runs past both (55 left, then 5) and returns null,
            // meaning no outcome.
            int rand = conf.Random(0, 100);
            foreach (SocialBack back in list_back)
            {
                if (rand < back.weight)
                    return back;
                rand -= back.weight;
            }
            return null;
        }

        protected SocialHelp RandomHelp(int id, int value)
        {
            return EventRandom.RandomHelp(id, value);
        }

        protected GoodsItem RandomGoods(bool contain)
        {
            return EventRandom.RandomGoods(_tribe_info, 0, contain);
        }

        protected FieldTech RandomTech(bool contain)
        {
            return EventRandom.RandomTech(_tribe_info, contain);
        }

        protected FigureData RandomFigure(bool contain)
        {
            ConfManager conf = ConfManager.Instance;
            // With contain set, an existing People figure is chosen uniformly among those whose
            // field has a positive social value; the result is null if none qualifies.
            if (contain)
            {
                List<FigureData> list = new List<FigureData>();
                foreach (FigureData data in _tribe_info.FigureInfo.GetFigures((int)FigureKind.People))
                {
                    if (conf.FieldItems[data.Fieldt].social > 0)
                        list.Add(data);
                }
                if (list.Count > 0)
                    return list[conf.Random(0, list.Count)];
                return null;
            }
            
            // Otherwise a new People figure is created from three random config entries. Its birth
            // year is the current year minus random1.age, its field comes from random2 and its
            // talent is drawn from random3's range. If any entry is missing, the result is null
            // and nothing is added.
            RandomFigure1 random1 = GetRandomFigure1();
            RandomFigure2 random2 = GetRandomFigure2();
            RandomFigure3 random3 = GetRandomFigure3();
            if (random1 == null || random2 == null || random3 == null)
                return null;
            return _tribe_info.FigureInfo.AddFigure(
                _tribe_info.TimeManager.CurrentYear - random1.age, conf.RandPeopleSex(2),
                (int)FigureKind.People, random2.field, conf.Random(random3.down_talent, random3.up_talent+1));
        }

        /// <summary>
        /// Applies the reputation change and draws a duration from down_days to up_days + 1. Each
        /// configured effect is then added as a temporary entry under effect_field for that many
        /// days. Returns the duration, or 0 when there is no outcome.
        /// </summary>
        protected int HandleBack(SocialBack conf)
        {
            if (conf == null)
                return 0;
            _tribe_info.Repute.Change(conf.repute);
            int days = ConfManager.Instance.Random(conf.down_days, conf.up_days+1);
            foreach (var effect in conf.effects)
            {
                _tribe_info.TempInfo.AddTemp(
                    conf.effect_field, days, effect.Key, effect.Value);
            }
            return days;
        }
        
        /// <summary>
        /// Same as the overload above, but it also shifts the relation with the given social.
        /// </summary>
        protected int HandleBack(SocialBack conf, SocialData data)
        {
            if (conf == null)
                return 0;
            _tribe_info.Repute.Change(conf.repute);
            data.ChangeRelation(conf.relation);
            int days = ConfManager.Instance.Random(conf.down_days, conf.up_days+1);
            foreach (var effect in conf.effects)
            {
                _tribe_info.TempInfo.AddTemp(
                    conf.effect_field, days, effect.Key, effect.Value);
            }
            return days;
        }
        
        /// <summary>
        /// Draws a whole percentage from the global FightRatioDown and FightRatioUp settings and
        /// scales it to a fraction. Because factor is a float the division keeps its fraction, so
        /// 25 becomes 0.25.
        /// </summary>
        protected float FightRatio()
        {
            ConfManager conf = ConfManager.Instance;
            int down = conf.GlobalInfos["FightRatioDown"];
            int up = conf.GlobalInfos["FightRatioUp"];
            float factor = conf.Random(down, up+1);
            return factor / 100;
        }
        
        protected string SettleData(FightPack pack, string desc)
        {
            // The net member change is applied only when Loss is below Count. Example: Loss 5 and
            // Gain 2 give -3, so three members aged from 0 up to AgeLimit are removed and
            // allocations are reset to match.
            if (pack.Count > pack.Loss)
            {
                int people_factor = -pack.Loss + pack.Gain;
                if(people_factor > 0)
                    HandlePeople(people_factor);
                else if(people_factor < 0)
                {
                    _tribe_info.MemberInfo.RandReduce(
                        0, ConfManager.Instance.GlobalInfos["AgeLimit"], -people_factor);
                    _tribe_info.AllocInfo.ResetAlloc();
                }
            }
            // desc receives Loss as {0} and Gain as {1}.
            return string.Format(desc, pack.Loss, pack.Gain);
        }
        
        protected string SettleData(SocialData data, FightPack pack, string desc)
        {
            // For the other tribe, Loss and Gain go straight onto its Count.
            data.Count -= pack.Loss;
            data.Count += pack.Gain;
            return string.Format(desc, pack.Loss, pack.Gain);
        }

        protected FightPack PackData()
        {
            int fight_count = _tribe_info.FightCount;
            int total = _tribe_info.TotalCount;
            // The non-fighting members (TotalCount minus FightCount) and FightCount fill the next
            // two fields, and Power.Intv fills the last. The value 0 stands where the social
            // overloads pass a social ID.
            return new FightPack(0, total - fight_count, fight_count, _tribe_info.Power.Intv);
        }
        
        protected FightPack PackData(SocialData data)
        {
            return PackData(data, FightRatio());
        }
        
        protected FightPack PackData(SocialData data, float ratio)
        {
            // The share is truncated and raised to at least 1. Count 50 at 0.3 gives 15 and
            // FightPack(ID, 35, 15, 15); Count 2 at 0.3 truncates 0.6 to 0, which then becomes 1.
            int gain = (int)(data.Count * ratio);
            if (gain == 0)
                gain = 1;
            return new FightPack(data.ID, data.Count - gain, gain, gain);
        }
    }
}
