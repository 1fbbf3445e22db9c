/*
 * Keeps the tribe's record of other tribes, each a SocialData keyed by a rising index, plus a set
 * of names already in use so that generated names avoid repeats. Every AddSocial overload ends in
 * the name/count/repute one, which hands out the next index and reserves the name. Init either
 * seeds one entry per configured tribe item with a nonzero build value, or restores the entries
 * and counters written by Pack; both clear state first and reserve the player tribe's own name.
 * The day handler shifts every relation by the amount tied to the player tribe's repute, and the
 * year handler resets fights and actions and resizes each entry's count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TribeMaster.Conf;

namespace TribeMaster.Data{
	public class SocialInfo: CommonInfo{
		private int _social_index;
		private int _fight_count;
		private float _use_search;
		private HashSet<string> _name_set;
		private Dictionary<int, SocialData> _social_dict;
		public SocialInfo(TribeInfo tribe):base(tribe){
			_social_index = 0;
			_use_search = 0;
			_name_set = new HashSet<string>();
			_social_dict = new Dictionary<int, SocialData>();
		}
		public int FightCount{
			get{
				return _fight_count;
			}
		}
		public float UseSearch{
			get{
				return _use_search;
			}
			set{
				_use_search = value;
			}
		}
		public Dictionary<int, SocialData> SocialDict{
			get{
				return _social_dict;
			}
		}
		/// <summary>
		/// The level is not stored: it is looked up from each entry's current count, so entries can
		/// move between levels as their counts change yearly.
		/// </summary>
		public int LevelCount(int level){
			int count = 0;
			ConfManager manager = ConfManager.Instance;
			foreach(SocialData item in _social_dict.Values){
				if(manager.GetTribeLevel(item.Count).level == level){
					count++;
				}
			}
			return count;
		}
		public void AddFight(){
			_fight_count++;
		}
		public SocialData GetSocial(int id){
			if(!_social_dict.ContainsKey(id)){
				return null;
			}
			return _social_dict[id];
		}
		public SocialData AddSocial(TribeItem conf){
			// Random's upper bound is exclusive (it indexes a list below), so the +1 makes
			// up_repute reachable: down 10, up 20 gives 10 to 20.
			return AddSocial(conf.name, ConfManager.Instance.RandTribeCount(conf.level),
				ConfManager.Instance.Random(conf.down_repute, conf.up_repute+1));
		}
		public SocialData AddSocial(CustomTribe tribe){
			int count = tribe.Count;
			// A negative count means "roll one for the tribe's level", and an empty name means
			// "generate an unused one".
			if(count < 0){
				count = ConfManager.Instance.RandTribeCount(tribe.Level);
			}
			string name = tribe.Name;
			if(name == string.Empty){
				name = RandomName();
			}
			SocialData social = AddSocial(name, count, tribe.Repute);
			// The tribe's relation is applied to the new entry through ChangeRelation after
			// creation.
			social.ChangeRelation(tribe.Relation);
			return social;
		}
		public SocialData AddSocial(int level, int repute){
			int count = ConfManager.Instance.RandTribeCount(level);
			return AddSocial(RandomName(), count, repute);
		}
		public SocialData AddSocial(string name, int count, int repute){
			// Incremented before use, so the first id is 1; ids are never reused until Reset, and
			// Init(table) restores the counter so new ids follow loaded ones.
			_social_index++;
			SocialData social = new SocialData(_social_index, name, count, repute);
			_social_dict[social.ID] = social;
			_name_set.Add(social.Name);
			return social;
		}
		protected override void Dayhandle(){
			TribeRepute repute = ConfManager.Instance.GetTribeRepute(_tribe_info.Repute.Intv);
			foreach(SocialData item in _social_dict.Values){
				item.ChangeRelation(repute.relation);
			}
		}
		protected override void YearHandle(){
			_fight_count = 0;
			ConfManager manager = ConfManager.Instance;
			TribeRepute repute;
			foreach(SocialData item in _social_dict.Values){
				item.ResetAction();
				repute = manager.GetTribeRepute(item.Repute);
				// Percentage change of the count, truncated toward zero: a roll of 5 on count 200
				// gives (int)(5*200/100f) = 10, so 210; the same roll on count 10 gives 0.
				int value = (int)(manager.Random(repute.down_change, repute.up_change)*item.Count/100f);
				item.Count += value;
			}
		}
		private string RandomName(){
			List<string> source = new List<string>();
			ConfManager manager = ConfManager.Instance;
			foreach(string name in manager.TribeNames){
				if(!_name_set.Contains(name)){
					source.Add(name);
				}
			}
			// Once every configured name is taken, the whole list is used, so duplicate names
			// become possible.
			if(source.Count == 0){
				source = manager.TribeNames;
			}
			return source[manager.Random(0, source.Count)];
		}
		private void Reset(){
			_social_index = 0;
			_fight_count = 0;
			_use_search = 0;
			_name_set.Clear();
			_social_dict.Clear();
		}
		public override void Init(){
			Reset();
			// Reserving the player's own name keeps RandomName from giving it to another tribe.
			_name_set.Add(_tribe_info.Name.Value);
			foreach(TribeItem conf in ConfManager.Instance.TribeItems.Values){
				if(conf.build != 0){
					AddSocial(conf);
				}
			}
		}
		public override void Init(Hashtable table){
			Reset();
			_name_set.Add(_tribe_info.Name.Value);
			// A missing table or "socials" key falls back to seeding from configuration.
			if(table == null || !table.ContainsKey("socials")){
				Init();
				return;
			}
			SocialData social;
			foreach(object h in (table["socials"] as ArrayList)){
				social = new SocialData();
				social.Init(h as Hashtable);
				_social_dict[social.ID] = social;
				_name_set.Add(social.Name);
			}
			// Keys absent from the table keep the values set by Reset, which are zero.
			_social_index = table.ContainsKey("index")?
				int.Parse(table["index"].ToString()):_social_index;
			_fight_count = table.ContainsKey("fight")?
				int.Parse(table["fight"].ToString()):_fight_count;
			_use_search = table.ContainsKey("search")?
				float.Parse(table["search"].ToString()):_use_search;
		}
		public override Hashtable Pack(){
			ArrayList list = new ArrayList();
			Hashtable table = new Hashtable();
			foreach(SocialData item in _social_dict.Values){
				list.Add(item.Pack());
			}
			table["socials"] = list;
			table["index"] = _social_index;
			table["fight"] = _fight_count;
			table["search"] = _use_search;
			return table;
		}
	}
}
