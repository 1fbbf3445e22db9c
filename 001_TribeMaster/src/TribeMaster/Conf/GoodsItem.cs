/*
 * Extends the effect map with one goods row of five whole numbers and two text values. base(table)
 * fills effects first, and every other column is required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class GoodsItem : EffectObject
	{
		public GoodsItem(Hashtable table) : base(table)
		{
			this.id = int.Parse(table["id"].ToString());
			this.type = int.Parse(table["type"].ToString());
			this.name = table["name"].ToString();
			this.desc = table["desc"].ToString();
			this.social = int.Parse(table["social"].ToString());
			this.impact = int.Parse(table["impact"].ToString());
			this.field = int.Parse(table["field"].ToString());
		}
		public int id;
		public int type;
		public string name;
		public string desc;
		public int social;
		public int impact;
		public int field;
	}
}
