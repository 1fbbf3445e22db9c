/*
 * Extends the effect map with one row: a text key, seven whole numbers and three optional text
 * values. base(table) fills effects first, so the inherited GetEffect already reflects this row's
 * effect_keyN pairs.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class SocialBack : EffectObject
	{
		public SocialBack(Hashtable table) : base(table)
		{
			this.key = table["key"].ToString();
			this.handle = int.Parse(table["handle"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
			this.repute = int.Parse(table["repute"].ToString());
			this.relation = int.Parse(table["relation"].ToString());
			this.down_days = int.Parse(table["down_days"].ToString());
			this.up_days = int.Parse(table["up_days"].ToString());
			this.effect_field = int.Parse(table["effect_field"].ToString());
			// popup, record1 and record2 fall back to string.Empty when absent; the other columns
			// have no default and throw if missing.
			this.popup = ((!table.ContainsKey("popup")) ? string.Empty : table["popup"].ToString());
			this.record1 = ((!table.ContainsKey("record1")) ? string.Empty : table["record1"].ToString());
			this.record2 = ((!table.ContainsKey("record2")) ? string.Empty : table["record2"].ToString());
		}
		public string key;
		public int handle;
		public int weight;
		public int repute;
		public int relation;
		public int down_days;
		public int up_days;
		public int effect_field;
		public string popup;
		public string record1;
		public string record2;
	}
}
