/*
 * Reads fortune, down_count, up_count and weight as whole numbers from one Hashtable row; a
 * missing key or non-integer text makes the constructor throw.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class RandomPeople1
	{
		public RandomPeople1(Hashtable table)
		{
			this.fortune = int.Parse(table["fortune"].ToString());
			this.down_count = int.Parse(table["down_count"].ToString());
			this.up_count = int.Parse(table["up_count"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
		}
		public int fortune;
		public int down_count;
		public int up_count;
		public int weight;
	}
}
