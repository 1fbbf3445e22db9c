/*
 * Reads four whole numbers from one Hashtable row; every key must be present and hold integer
 * text, or the constructor throws.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class OrdealEffect
	{
		public OrdealEffect(Hashtable table)
		{
			this.ordeal_id = int.Parse(table["ordeal_id"].ToString());
			this.field = int.Parse(table["field"].ToString());
			this.key = int.Parse(table["key"].ToString());
			this.num = int.Parse(table["num"].ToString());
		}
		public int ordeal_id;
		public int field;
		public int key;
		public int num;
	}
}
