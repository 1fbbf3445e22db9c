/*
 * Reads fortune, field and weight as whole numbers from one Hashtable row; each key must be
 * present.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class RandomFigure2
	{
		public RandomFigure2(Hashtable table)
		{
			this.fortune = int.Parse(table["fortune"].ToString());
			this.field = int.Parse(table["field"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
		}
		public int fortune;
		public int field;
		public int weight;
	}
}
