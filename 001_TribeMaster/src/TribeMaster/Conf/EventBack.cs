/*
 * Extends the effect map with the columns of one row: a text key, eight whole numbers and four
 * optional text values. The base constructor runs first, so effects is already filled before these
 * fields are read, and GetEffect works on the finished object.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class EventBack : EffectObject
	{
		public EventBack(Hashtable table) : base(table)
		{
			this.key = table["key"].ToString();
			this.handle = int.Parse(table["handle"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
			this.fortune = int.Parse(table["fortune"].ToString());
			this.tribe_repute = int.Parse(table["tribe_repute"].ToString());
			this.chief_impact = int.Parse(table["chief_impact"].ToString());
			this.down_days = int.Parse(table["down_days"].ToString());
			this.up_days = int.Parse(table["up_days"].ToString());
			this.effect_field = int.Parse(table["effect_field"].ToString());
			// The popup and record values are optional, and a missing key gives string.Empty.
			// Every other column must be present, or its ToString call on the null lookup throws.
			this.popup1 = ((!table.ContainsKey("popup1")) ? string.Empty : table["popup1"].ToString());
			this.popup2 = ((!table.ContainsKey("popup2")) ? string.Empty : table["popup2"].ToString());
			this.record1 = ((!table.ContainsKey("record1")) ? string.Empty : table["record1"].ToString());
			this.record2 = ((!table.ContainsKey("record2")) ? string.Empty : table["record2"].ToString());
		}
		public string key;
		public int handle;
		public int weight;
		public int fortune;
		public int tribe_repute;
		public int chief_impact;
		public int down_days;
		public int up_days;
		public int effect_field;
		public string popup1;
		public string popup2;
		public string record1;
		public string record2;
	}
}
