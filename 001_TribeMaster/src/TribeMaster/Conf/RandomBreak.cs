/*
 * Reads five whole numbers from one Hashtable row: fortune, field, down_limit, up_limit and rate.
 * Each key is required, and each value must be integer text.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class RandomBreak
	{
		public RandomBreak(Hashtable table)
		{
			this.fortune = int.Parse(table["fortune"].ToString());
			this.field = int.Parse(table["field"].ToString());
			this.down_limit = int.Parse(table["down_limit"].ToString());
			this.up_limit = int.Parse(table["up_limit"].ToString());
			this.rate = int.Parse(table["rate"].ToString());
		}
		public int fortune;
		public int field;
		public int down_limit;
		public int up_limit;
		public int rate;
	}
}
