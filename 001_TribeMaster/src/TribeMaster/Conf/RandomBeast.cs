/*
 * Reads fortune, kind and weight as whole numbers from one Hashtable row; all three are required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class RandomBeast
	{
		public RandomBeast(Hashtable table)
		{
			this.fortune = int.Parse(table["fortune"].ToString());
			this.kind = int.Parse(table["kind"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
		}
		public int fortune;
		public int kind;
		public int weight;
	}
}
