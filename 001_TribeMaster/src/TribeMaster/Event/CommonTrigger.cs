/*
 * Base for the tribe's event triggers. Its start, stop and work hooks do nothing and its check
 * always passes, so the subclasses here only override OnWork. It also offers weighted random
 * pickers over ConfManager tables, most keyed by the level that the tribe's fortune value maps to.
 * Each picker draws a number below a total and walks the list, subtracting each weight until the
 * draw lands inside one entry.
 */
using System.Collections.Generic;
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
	// 通用的触发器
	public class CommonTrigger : EventTrigger {
		public CommonTrigger(TribeInfo tribe, IEventManager manager):
			base(tribe, manager)
		{
		}

		// 触发器开始
		protected override void OnStart() {
		}
		// 触发器处理
		protected override void OnWork() {
		}
		// 触发器停止
		protected override void OnStop() {
		}
		// 检查触发因子是否满足
		protected override bool OnCheck()
		{
			// Always passes; the triggers in these files add no check of their own.
			return true;
		}

		// 获得满足条件的随机物品
		protected RandomGoods GetRandomGoods(bool social) {
			// Returns a goods kind for the current fortune level that still has at least one item
			// the tribe lacks; when social is true, that item must also be usable socially.
			// Returns null if the level has no table or no kind qualifies.
			ConfManager conf_manager = ConfManager.Instance;
			// 富足度
			int fortune = _tribe_info.Fortune.Value;
			int level = conf_manager.GetTribeFortune(fortune).level;
			if(!conf_manager.RandomGoodss.ContainsKey(level))
				return null;
			// 全部权重
			int all_weight = 0;
			GoodsInfo backpack = _tribe_info.GoodsInfo;
			// 筛选满足条件的物品列表
			List<RandomGoods> can_goodss = new List<RandomGoods>();
			foreach(RandomGoods random in conf_manager.RandomGoodss[level]) {
				if(!conf_manager.GoodsItem2s.ContainsKey(random.type))
					continue;	// 无效的物品种类ID
				if(random.weight == 0)
					continue;	// 无效的出现权重
				// 检查该种类物品是否有未拥有物品
				foreach(GoodsItem item in conf_manager.GoodsItem2s[random.type]) {
					if(backpack.IsExist(item.id))
						continue;	// 该物品已存在
					if(social && item.social <= 0)
						continue;	// 仅需要可用于社交的物品
					// A kind is added, and its weight counted, once as soon as one unowned item is
					// found; the break stops a second add.
					can_goodss.Add(random);
					all_weight += random.weight;
					break;
				}
			}
			// 所有物品都存在
			if(all_weight == 0) {
				return null;
			}
			// Weighted pick: with weights 10 and 30, all_weight is 40. A draw of 25 skips the
			// first entry (25 ≥ 10), leaving 15, which then picks the second (15 < 30).
			int value = conf_manager.Random(0, all_weight);
			foreach(RandomGoods random in can_goodss) {
				if(value < random.weight) {
					return random;
				}
				value -= random.weight;
			}
			return null;
		}
		// 获得随机部落物品1
		protected RandomTribe1 GetRandomTribe1() {
			int sum = 0;
			ConfManager conf_manager = ConfManager.Instance;
			// 富足度
			int fortune = _tribe_info.Fortune.Value;
			int level = conf_manager.GetTribeFortune(fortune).level;
			foreach(RandomTribe1 random in conf_manager.RandomTribe1s[level]) {
				sum += random.weight;
			}
			// Same weighted walk over the level's whole list, with no filtering on what the tribe
			// already has.
			int value = conf_manager.Random(0, sum);
			foreach(RandomTribe1 random in conf_manager.RandomTribe1s[level]) {
				if(value < random.weight) {
					return random;
				}
				value -= random.weight;
			}
			return null;
		}
		// 获得随机人物1
		protected RandomFigure1 GetRandomFigure1() {
			int sum = 0;
			ConfManager conf_manager = ConfManager.Instance;
			// Figure1 entries are not split by fortune level; a zero total weight returns null
			// before drawing.
			foreach(RandomFigure1 random in conf_manager.RandomFigure1s) {
				sum += random.weight;
			}
			if(sum == 0) {
				return null;
			}
			int value = conf_manager.Random(0, sum);
			foreach(RandomFigure1 random in conf_manager.RandomFigure1s) {
				if(value < random.weight) {
					return random;
				}
				value -= random.weight;
			}
			return null;
		}
		// 获得随机人物2
		protected RandomFigure2 GetRandomFigure2() {
			ConfManager conf_manager = ConfManager.Instance;
			// 富足度
			int fortune = _tribe_info.Fortune.Value;
			int level = conf_manager.GetTribeFortune(fortune).level;
			if(!conf_manager.RandomFigure2s.ContainsKey(level))
				return null;
			// The draw is always 0 to 99 rather than the weight sum, so weights summing under 100
			// leave the remainder as the chance of null. For example, weights 30 and 40 return
			// null for draws 70 to 99.
			int value = conf_manager.Random(0, 100);
			foreach(RandomFigure2 random in conf_manager.RandomFigure2s[level]) {
				if(value < random.weight) {
					return random;
				}
				value -= random.weight;
			}
			return null;
		}
		// 获得随机人物3
		protected RandomFigure3 GetRandomFigure3() {
			ConfManager conf_manager = ConfManager.Instance;
			// 富足度
			int fortune = _tribe_info.Fortune.Value;
			int level = conf_manager.GetTribeFortune(fortune).level;
			if(!conf_manager.RandomFigure3s.ContainsKey(level))
				return null;
			// Same percent-based pick as GetRandomFigure2.
			int value = conf_manager.Random(0, 100);
			foreach(RandomFigure3 random in conf_manager.RandomFigure3s[level]) {
				if(value < random.weight) {
					return random;
				}
				value -= random.weight;
			}
			return null;
		}
		// 获得随机族人1
		protected RandomPeople1 GetRandomPeople1() {
			ConfManager conf_manager = ConfManager.Instance;
			// 富足度
			int fortune = _tribe_info.Fortune.Value;
			int level = conf_manager.GetTribeFortune(fortune).level;
			// Same percent-based pick; a level missing from the table returns null.
			if(!conf_manager.RandomPeople1s.ContainsKey(level))
				return null;
			int value = conf_manager.Random(0, 100);
			foreach(RandomPeople1 random in conf_manager.RandomPeople1s[level]) {
				if(value < random.weight) {
					return random;
				}
				value -= random.weight;
			}
			return null;
		}
		
		// 获得满足条件的随机兽物
		protected RandomBeast GetRandomBeast() {
			ConfManager conf_manager = ConfManager.Instance;
			// 富足度
			int fortune = _tribe_info.Fortune.Value;
			int level = conf_manager.GetTribeFortune(fortune).level;
			if(!conf_manager.RandomBeasts.ContainsKey(level))
				return null;
			// 全部权重
			int all_weight = 0;
			BeastInfo backpack = _tribe_info.BeastInfo;
			// 筛选满足条件的兽物列表
			List<RandomBeast> can_beasts = new List<RandomBeast>();
			// Mirrors GetRandomGoods, except that a beast counts as taken once it has occurred,
			// and there is no social filter.
			foreach(RandomBeast random in conf_manager.RandomBeasts[level]) {
				if(!conf_manager.BeastItem2s.ContainsKey(random.kind))
					continue;	// 无效的物品种类ID
				if(random.weight == 0)
					continue;	// 无效的出现权重
				// 检查该种类物品是否有未拥有物品
				foreach(BeastItem item in conf_manager.BeastItem2s[random.kind]) {
					// A beast kind qualifies while any beast of that kind has not yet occurred; its
					// weight counts once.
					if(backpack.IsOccur(item.id))
						continue;	// 该物品已存在
					can_beasts.Add(random);
					all_weight += random.weight;
					break;
				}
			}
			// 所有物品都存在
			if(all_weight == 0) {
				return null;
			}
			int value = conf_manager.Random(0, all_weight);
			foreach(RandomBeast random in can_beasts) {
				if(value < random.weight) {
					return random;
				}
				value -= random.weight;
			}
			return null;
		}
	}
}
