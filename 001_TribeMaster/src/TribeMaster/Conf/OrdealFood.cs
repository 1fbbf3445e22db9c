/*
 * Reads five whole numbers from one Hashtable row: ordeal_id, tech_id, field, key and num. None is
 * optional, so a missing column throws.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class OrdealFood
	{
		public OrdealFood(Hashtable table)
		{
			this.ordeal_id = int.Parse(table["ordeal_id"].ToString());
			this.tech_id = int.Parse(table["tech_id"].ToString());
			this.field = int.Parse(table["field"].ToString());
			this.key = int.Parse(table["key"].ToString());
			this.num = int.Parse(table["num"].ToString());
		}
		public int ordeal_id;
		public int tech_id;
		public int field;
		public int key;
		public int num;
	}
}
