/*
 * Reads fortune, age and rate as whole numbers from one Hashtable row; every key is required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class RandomChild
	{
		public RandomChild(Hashtable table)
		{
			this.fortune = int.Parse(table["fortune"].ToString());
			this.age = int.Parse(table["age"].ToString());
			this.rate = int.Parse(table["rate"].ToString());
		}
		public int fortune;
		public int age;
		public int rate;
	}
}
