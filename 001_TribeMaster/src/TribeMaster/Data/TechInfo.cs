/*
 * Defines learned techs, timed effects and the per-tribe holders for both. TechInfo maps tech ids
 * to TechData; adding one makes the owning tribe recalculate power, impact and food change, and
 * impact and effect totals are summed by looking each id up in the configured FieldTech1s table.
 * TempInfo holds timed effects whose days count down on each day handler call and which are
 * dropped on reaching zero, with power and food recalculated when any expire. TechData saves and
 * restores through "id", "field" and "source" keys, while TempInfo writes an empty table and
 * clears its list on either Init, so timed effects are not kept across a save.
 */
using System.Collections;
using System.Collections.Generic;

using TribeMaster.Conf;

namespace TribeMaster.Data{
	public class TechData: BasicInfo{
		private int _id;
		private int _field;
		private int _source;
		public TechData(){
			_id = 0;
			_field = 0;
			_source = 0;
		}
		public TechData(int id, int field, int source){
			_id = id;
			_field = field;
			_source = source;
		}
		public int ID{
			get{
				return _id;
			}
		}
		public int Field{
			get{
				return _field;
			}
		}
		public int Source{
			get{
				return _source;
			}
		}
		public void Reset(){
		}
		public override void Init(){
			Reset();
		}
		public override void Init(Hashtable table){
			Reset();
			if(table == null){
				return;
			}
			// A missing key keeps the current value; Reset changes nothing, so a fresh TechData
			// keeps zeros.
			_id = table.ContainsKey("id")?int.Parse(table["id"].ToString()):_id;
			_field = table.ContainsKey("field")?int.Parse(table["field"].ToString()):_field;
			_source = table.ContainsKey("source")?int.Parse(table["source"].ToString()):_source;
		}
		public override Hashtable Pack(){
			Hashtable table = new Hashtable();
			table["id"] = _id;
			table["field"] = _field;
			table["source"] = _source;
			return table;
		}
	}
	public class TechInfo: CommonInfo{
		private Dictionary<int, TechData> _tech_dict;
		public TechInfo(TribeInfo tribe):base(tribe){
			_tech_dict = new Dictionary<int, TechData>();
		}
		public Dictionary<int, TechData> TechDict{
			get{
				return _tech_dict;
			}
		}
		public bool IsExist(int id){
			return _tech_dict.ContainsKey(id);
		}
		public TechData GetTech(int id){
			if(!_tech_dict.ContainsKey(id)){
				return null;
			}
			return _tech_dict[id];
		}
		public TechData AddTech(int id, int field, SourceType source){
			TechData data = new TechData(id, field, (int)source);
			// Keyed by id, so adding a tech already present replaces its field and source instead
			// of duplicating it.
			_tech_dict[data.ID] = data;

			// These recalculations run after the insert so they include the new tech.
			_tribe_info.CalcPower();
			_tribe_info.CalcImpact();
			_tribe_info.DoFoodChange();

			return data;
		}
		public int GetImpact(){
			int impact = 0;
			ConfManager manager = ConfManager.Instance;
			foreach(TechData data in _tech_dict.Values){
				// Every stored id is used as a key into FieldTech1s, so ids restored from a save
				// must be present there.
				impact += manager.FieldTech1s[data.ID].impact;
			}
			return impact;
		}
		public float GetEffect(int key){
			float effect = 0;
			ConfManager manager = ConfManager.Instance;
			foreach(TechData data in _tech_dict.Values){
				effect += manager.FieldTech1s[data.ID].GetEffect(key);
			}
			return effect;
		}
		public float GetEffect(int field, int key){
			float effect = 0;
			ConfManager manager = ConfManager.Instance;
			foreach(TechData data in _tech_dict.Values){
				// Same sum as the single-key overload, limited to techs learned in the given
				// field.
				if(data.Field == field){
					effect += manager.FieldTech1s[data.ID].GetEffect(key);
				}
			}
			return effect;
		}
		private void Reset(){
			_tech_dict.Clear();
		}
		public override void Init(){
			Reset();
		}
		public override void Init(Hashtable table){
			Reset();
			if(table == null || !table.ContainsKey("techs")){
				Init();
				return;
			}
			TechData tech;
			foreach(object h in (table["techs"] as ArrayList)){
				tech = new TechData();
				tech.Init(h as Hashtable);
				_tech_dict[tech.ID] = tech;
			}
		}
		public override Hashtable Pack(){
			ArrayList list = new ArrayList();
			Hashtable table = new Hashtable();
			foreach(TechData data in _tech_dict.Values){
				list.Add(data.Pack() as Hashtable);
			}
			table["techs"] = list;
			return table;
		}
	}
	/// <summary>
	/// Days has a setter because TempInfo decrements it each day.
	/// </summary>
	public class TempData{
		private int _field;
		private int _days;
		private int _effect_key;
		private float _effect_num;
		public TempData(int field, int days, int key, float value){
			_field = field;
			_days = days;
			_effect_key = key;
			_effect_num = value;
		}
		public int Field{
			get{
				return _field;
			}
		}
		public int Days{
			get{
				return _days;
			}
			set{
				_days = value;
			}
		}
		public int EffectKey{
			get{
				return _effect_key;
			}
		}
		public float EffectNum{
			get{
				return _effect_num;
			}
		}
	}
	public class TempInfo: CommonInfo{
		private List<TempData> _temp_list;
		public TempInfo(TribeInfo tribe):base(tribe){
			_temp_list = new List<TempData>();
		}
		public List<TempData> TempList{
			get{
				return _temp_list;
			}
		}
		public TempData AddTemp(int field, int days, int key, float value){
			TempData data = new TempData(field, days, key, value);
			_temp_list.Add(data);
			_tribe_info.CalcPower();
			_tribe_info.DoFoodChange();
			return data;
		}
		public float GetEffect(int key){
			float effect = 0;
			foreach(TempData data in _temp_list){
				if(data.EffectKey == key){
					effect += data.EffectNum;
				}
			}
			return effect;
		}
		public float GetEffect(int field, int key){
			float effect = 0;
			foreach(TempData data in _temp_list){
				if(data.EffectKey == key){
					// A negative field works as a wildcard: an effect with field -1 and value 0.2
					// is counted for field 3 and field 7 alike, while GetEffect(key) ignores
					// fields entirely.
					if(field == data.Field || data.Field < 0){
						effect += data.EffectNum;
					}
				}
			}
			return effect;
		}
		protected override void Dayhandle(){
			List<int> delete = new List<int>();
			// An effect added with 1 day is removed on the next day handler call; one with 3 days
			// drops to 2 and stays.
			for(int i = 0; i < _temp_list.Count; i++){
				_temp_list[i].Days--;
				if(_temp_list[i].Days <= 0){
					delete.Add(i);
				}
			}
			// Indices are removed from highest to lowest so earlier removals do not shift the
			// positions still to be removed.
			for(int i = delete.Count-1; i >= 0; i--){
				_temp_list.RemoveAt(delete[i]);
			}
			// Recalculation runs only when at least one effect expired.
			if(delete.Count > 0){
				_tribe_info.CalcPower();
				_tribe_info.DoFoodChange();
			}
		}
		private void Reset(){
			_temp_list.Clear();
		}
		public override void Init(){
			Reset();
		}
		/// <summary>
		/// The table is ignored, matching Pack, which stores nothing.
		/// </summary>
		public override void Init(Hashtable table){
			Reset();
		}
		public override Hashtable Pack(){
			return new Hashtable();
		}
	}
}
