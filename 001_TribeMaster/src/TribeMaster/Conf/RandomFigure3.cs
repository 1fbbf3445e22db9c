/*
 * Reads four whole numbers from one Hashtable row: fortune, down_talent, up_talent and weight.
 * Every key is required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class RandomFigure3
	{
		public RandomFigure3(Hashtable table)
		{
			this.fortune = int.Parse(table["fortune"].ToString());
			this.down_talent = int.Parse(table["down_talent"].ToString());
			this.up_talent = int.Parse(table["up_talent"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
		}
		public int fortune;
		public int down_talent;
		public int up_talent;
		public int weight;
	}
}
