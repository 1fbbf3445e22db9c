/*
 * Reads fortune, type and weight as whole numbers from one Hashtable row; all three are required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class RandomGoods
	{
		public RandomGoods(Hashtable table)
		{
			this.fortune = int.Parse(table["fortune"].ToString());
			this.type = int.Parse(table["type"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
		}
		public int fortune;
		public int type;
		public int weight;
	}
}
