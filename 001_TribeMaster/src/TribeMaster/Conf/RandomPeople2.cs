/*
 * Reads five whole numbers from one Hashtable row: fortune, down_age, up_age, male_rate and
 * weight. A missing key or non-integer text makes the constructor throw.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class RandomPeople2
	{
		public RandomPeople2(Hashtable table)
		{
			this.fortune = int.Parse(table["fortune"].ToString());
			this.down_age = int.Parse(table["down_age"].ToString());
			this.up_age = int.Parse(table["up_age"].ToString());
			this.male_rate = int.Parse(table["male_rate"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
		}
		public int fortune;
		public int down_age;
		public int up_age;
		public int male_rate;
		public int weight;
	}
}
