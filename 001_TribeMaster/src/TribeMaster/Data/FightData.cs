/*
 * Resolves battles between lists of squads and keeps the tribe's battle record. FightPack carries
 * one squad's id, soldier counts and power into a battle and takes back its loss and gain.
 * FightData counts battles per fight type, and FightInfo holds one FightData for wins, one for
 * losses and one for draws. CalcFight sums both sides' power, picks a configured outcome table by
 * the power ratio and rolls a weighted outcome. It then writes losses and gains onto the packs
 * and, when squad id 0 took part, records the result and asks the tribe to recompute its impact.
 */
using System.Collections.Generic;
using TribeMaster.Conf;

namespace TribeMaster.Data {
	/// <summary>
	/// Per-squad input and output of CalcFight: Left, Count and Power are fixed at construction,
	/// and Loss and Gain are written by the battle for the caller to read.
	/// </summary>
	public class FightPack
	{
		private int _id;        //战斗队ID
		private int _left;        //士兵剩余数量
		private int _count;        //士兵总数量
		private int _power;        //攻击力

		private int _loss;        //前端用数据	战损
		private int _gain;        //前端用数据	战利

		public FightPack(int id, int left, int count, int power)
		{
			_id = id;
			_left = left;
			_count = count;
			_power = power;

			_loss = 0;
			_gain = 0;
		}

		//战斗队ID
		public int ID { get { return _id; } }

		//士兵剩余数量
		public int Left { get { return _left; } }

		//士兵总数量
		public int Count { get { return _count; } }

		//攻击力
		public int Power { get { return _power; } }

		//战损
		public int Loss { get { return _loss; } set { _loss = value; } }

		//战利
		public int Gain { get { return _gain; } set { _gain = value; } }
	}

	//战斗数据结构
	public class FightData : BasicInfo
    {
        //记录数据，key战斗类型ID，value战斗数量
        private Dictionary<int, int> _record_dict;

        public FightData()
        {
            _record_dict = new Dictionary<int, int>();
        }

        //记录数据
        public Dictionary<int, int> RecordDict { get { return _record_dict; } }

        //总数量
        public int TotalCount
        {
            get
            {
                int result = 0;
                foreach (int pCount in _record_dict.Values)
                {
                    result = result + pCount;
                }

                return result;
            }
        }

        //添加记录
        public void AddRecord(int type, int count = 1)
        {
            // The first record of a type stores count as given and later ones add to it, e.g.
            // AddRecord(2) then AddRecord(2, 3) leaves 4 for type 2.
            if (!_record_dict.ContainsKey(type))
            {
                _record_dict[type] = count;
            }
            else
            {
                _record_dict[type] = _record_dict[type] + count;
            }
        }

        //重置状态
        public void Reset() { }

        public override void Init()
        {
            Reset();
        }

        public override void Init(System.Collections.Hashtable table)
        {
            Reset();
            if (null == table) return;

            if (!table.ContainsKey("records")) return;

            // The "records" table is decoded into the per-type counts; a null table or a missing
            // key leaves the counts as they are.
            Base.HashCodeTool.Decode(table["records"] as System.Collections.Hashtable, _record_dict);
        }

        public override System.Collections.Hashtable Pack()
        {
            return new System.Collections.Hashtable()
            {
                { "records", Base.HashCodeTool.Encode(_record_dict)}
            };
        }
    }

    //战斗属性
    public class FightInfo : CommonInfo
    {
        //战斗赢属性
        private FightData _win_data;

        //战斗输属性
        private FightData _fail_data;

        //战斗平局属性
        private FightData _draw_data;

        public FightInfo(TribeInfo tribe): base(tribe)
        {
            _win_data = new FightData();
            _fail_data = new FightData();
            _draw_data = new FightData();
        }

        //战斗赢属性
        public FightData WinData { get { return _win_data; } }

        //战斗输属性
        public FightData FailData { get { return _fail_data; } }

        //战斗平局属性
        public FightData DrawData { get { return _draw_data; } }

        //总战斗数量
        public int TotalCount { get { return _win_data.TotalCount + _fail_data.TotalCount + _draw_data.TotalCount; } }

        //添加赢记录
        public void AddWin(int type, int count = 1) 
        {
            _win_data.AddRecord(type, count);
        }

        //添加输记录
        public void AddFail(int type, int count = 1)
        {
            _fail_data.AddRecord(type, count);
        }

        //添加平局记录
        public void AddDraw(int type, int count = 1)
        {
            _draw_data.AddRecord(type, count);
        }

        public int GetImpact() 
        {
            int result = 0;
            Conf.ConfManager conf = Conf.ConfManager.Instance;
            foreach (KeyValuePair<int, int> pData in _win_data.RecordDict)
            {
                // Each fight type's configured impact is multiplied by how many such battles were
                // recorded, e.g. 3 wins of a type with win_impact 5 add 15; every recorded type
                // needs a FightTypes entry.
                result += conf.FightTypes[pData.Key].win_impact * pData.Value;
            }

            foreach (KeyValuePair<int, int> pData in _fail_data.RecordDict)
            {
                result += conf.FightTypes[pData.Key].fail_impact * pData.Value;
            }

            foreach (KeyValuePair<int, int> pData in _draw_data.RecordDict)
            {
                result += conf.FightTypes[pData.Key].draw_impact * pData.Value;
            }

            return result;
        }
        // 战斗计算，输出攻防计算， 输入战斗部队列表
        public FightCalc CalcFight(List<FightPack> attack_list, List<FightPack> defense_list)
        {
            float attack_power = 0;
            float defense_power = 0;

            foreach(FightPack pPack in attack_list)
            {
                attack_power += pPack.Power;
            }

            foreach (FightPack pPack in defense_list)
            {
                defense_power += pPack.Power;
            }

            // Attack strength relative to defence, e.g. 150 against 100 gives 1.5.
            float ratio = attack_power / defense_power;

            List<FightCalc> need_calcs = null;

            var conf = Conf.ConfManager.Instance;
            // Each list in FightCalcs is judged by its first entry only, because the inner loop
            // breaks after one check. The first list whose first entry brackets the ratio, both
            // bounds inclusive, is used; with no match the method returns null and no pack is
            // changed.
            foreach (List<FightCalc> pCalcs in conf.FightCalcs.Values)
            {
                foreach (FightCalc pCalc in pCalcs)
                {
                    if (ratio <= pCalc.up_ratio && ratio >= pCalc.down_ratio)
                    {
                        need_calcs = pCalcs;
                    }
                    break;
                }

                if (null != need_calcs) break;
            }
            if (null == need_calcs) return null;

            // Weighted pick: randres is reduced by each entry's weight until it falls below one,
            // e.g. weights 30, 50, 20 and a roll of 65 skip the first (65 becomes 35) and pick the
            // second. Rolls past the total weight return null with no losses written.
            int randres = conf.Random(0, 100);
            foreach (FightCalc pCalc in need_calcs)
            {
                if (randres < pCalc.weight)// 在机会内
                {
                    //统计损失
                    int old_attack_left = 0;
                    int old_defense_left = 0;

                    // One loss percentage is drawn per side; the +1 makes up_lossa and up_lossd
                    // themselves reachable.
                    int attack_loss = conf.Random(pCalc.down_lossa, pCalc.up_lossa+1);
                    int defense_loss = conf.Random(pCalc.down_lossd, pCalc.up_lossd+1);
                    //进攻部队
                    foreach (FightPack pPack in attack_list)
                    {
                        // Each squad loses that percentage of its total Count, truncated, e.g. 37
                        // soldiers at 20% lose 7.
                        pPack.Loss = pPack.Count * attack_loss / 100;

                        // Remaining soldiers are summed from Left, which Loss does not change;
                        // this sum is the pool the winning side shares.
                        old_attack_left = old_attack_left + pPack.Left;
                    }
                    //防守部队
                    foreach (FightPack pPack in defense_list)
                    {
                        pPack.Loss = pPack.Count * defense_loss / 100;

                        old_defense_left += pPack.Left;
                    }

                    if (pCalc.result > 0) // 进攻获得
                    {
                        // Attackers split the defenders' remaining soldiers evenly with integer
                        // division (17 across 2 squads gives 8 each), and every defender's Gain
                        // becomes minus its own Left.
                        int attack_gain = old_defense_left / attack_list.Count;
                        foreach (FightPack pPack in attack_list)
                        {
                            pPack.Gain = attack_gain;
                        }

                        foreach (FightPack pPack in defense_list)
                        {
                            pPack.Gain = -pPack.Left;
                        }
                    }
                    else if (pCalc.result < 0)// 进攻失败
                    {
                        // Mirror case: defenders share the attackers' remaining soldiers and every
                        // attacker's Gain becomes minus its Left. A result of 0 writes no Gain on
                        // either side.
                        int defense_gain = old_attack_left / defense_list.Count;
                        foreach (FightPack pPack in attack_list)
                        {
                            pPack.Gain = -pPack.Left;
                        }

                        foreach (FightPack pPack in defense_list)
                        {
                            pPack.Gain = defense_gain;
                        }
                    }

                    // Only the chosen outcome is recorded, after its losses and gains are set.
                    RecordFight(pCalc.result, attack_list, defense_list);

                    return pCalc;
                }
                else
                {
                    randres -= pCalc.weight;
                }
            }

            return null;
        }

        private void RecordFight(int result, List<FightPack> attack_list, List<FightPack> defense_list)
        {
            // play becomes 1 when squad id 0 attacks and -1 when it defends; defence is checked
            // second, so id 0 on both sides counts as defending. Battles without id 0 are not
            // recorded at all.
            int play = 0;
            int attack_count = 0;
            int defense_count = 0;
            //进攻部队
            foreach (FightPack pPack in attack_list)
            {
                attack_count += pPack.Count;
                if (0 == pPack.ID) play = 1;
            }
            //防守部队
            foreach (FightPack pPack in defense_list)
            {
                defense_count += pPack.Count;
                if (0 == pPack.ID) play = -1;
            }

            float type_ratio = 0;
            switch (play)
            {
                // The ratio is always the id-0 side's soldier count over the other side's, so one
                // FightType lookup serves both attacking and defending.
                case 1: type_ratio = (float)attack_count / defense_count; break;
                case -1: type_ratio = (float)defense_count / attack_count; break;
                default: return;
            }

            // Without a matching fight type the battle is not recorded and impact is not
            // recalculated.
            Conf.FightType type_item = Conf.ConfManager.Instance.GetFightType(type_ratio);
            if (null == type_item) return;

            // Multiplying by play gives id 0's point of view: defending (-1) against a failed
            // attack (-1) gives 1, a win; 0 is a draw and any other product counts as a loss.
            switch (result * play)
            {
                case 1:_win_data.AddRecord(type_item.type, 1); break;
                case 0:_draw_data.AddRecord(type_item.type, 1); break;
                default: _fail_data.AddRecord(type_item.type, 1); break;
            }

            _tribe_info.CalcImpact();
        }

        private void Reset()
        {
            _win_data.Reset();
            _fail_data.Reset();
            _draw_data.Reset();
        }

        public override void Init()
        {
            Reset();
        }

        public override void Init(System.Collections.Hashtable table)
        {
            Reset();

            // A missing key yields null from the Hashtable, which FightData.Init treats as nothing
            // to load.
            _win_data.Init(table["win"] as System.Collections.Hashtable);
            _fail_data.Init(table["fail"] as System.Collections.Hashtable);
            _draw_data.Init(table["draw"] as System.Collections.Hashtable);
        }

        public override System.Collections.Hashtable Pack()
        {
            return new System.Collections.Hashtable()
            {
                { "win", _win_data.Pack()},
                { "fail", _fail_data.Pack()},
                { "draw", _draw_data.Pack()},
            };
        }
    }
}
