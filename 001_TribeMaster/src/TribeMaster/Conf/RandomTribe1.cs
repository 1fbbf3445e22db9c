/*
 * Reads fortune, down_repute, up_repute and weight as whole numbers from one Hashtable row; a
 * missing key or non-integer text makes the constructor throw.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class RandomTribe1
	{
		public RandomTribe1(Hashtable table)
		{
			this.fortune = int.Parse(table["fortune"].ToString());
			this.down_repute = int.Parse(table["down_repute"].ToString());
			this.up_repute = int.Parse(table["up_repute"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
		}
		public int fortune;
		public int down_repute;
		public int up_repute;
		public int weight;
	}
}
