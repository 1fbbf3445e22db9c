/*
 * Extends the effect map with a row of two text values and five whole numbers. The base
 * constructor fills effects before these columns are read, and every column is required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class FieldTech : EffectObject
	{
		public FieldTech(Hashtable table) : base(table)
		{
			this.field = int.Parse(table["field"].ToString());
			this.id = int.Parse(table["id"].ToString());
			this.name = table["name"].ToString();
			this.desc = table["desc"].ToString();
			this.expend = int.Parse(table["expend"].ToString());
			this.social = int.Parse(table["social"].ToString());
			this.impact = int.Parse(table["impact"].ToString());
		}
		public int field;
		public int id;
		public string name;
		public string desc;
		public int expend;
		public int social;
		public int impact;
	}
}
