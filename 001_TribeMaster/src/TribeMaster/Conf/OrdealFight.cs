/*
 * Reads one row with an ordeal_id, two float ratios, four whole numbers and a description. The
 * ratio columns accept fractions through float.Parse, the others go through int.Parse, and every
 * key is required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class OrdealFight
	{
		public OrdealFight(Hashtable table)
		{
			this.ordeal_id = int.Parse(table["ordeal_id"].ToString());
			this.down_ratio = float.Parse(table["down_ratio"].ToString());
			this.up_ratio = float.Parse(table["up_ratio"].ToString());
			this.result = int.Parse(table["result"].ToString());
			this.down_loss = int.Parse(table["down_loss"].ToString());
			this.up_loss = int.Parse(table["up_loss"].ToString());
			this.impact = int.Parse(table["impact"].ToString());
			this.desc = table["desc"].ToString();
		}
		public int ordeal_id;
		public float down_ratio;
		public float up_ratio;
		public int result;
		public int down_loss;
		public int up_loss;
		public int impact;
		public string desc;
	}
}
