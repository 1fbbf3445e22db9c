/*
 * Reads one row of id, name, two whole-number limits, a float food value and a whole-number
 * male_rate. Only food is parsed as float, so only it may hold a fraction like 0.8.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class SectionAge
	{
		public SectionAge(Hashtable table)
		{
			this.id = int.Parse(table["id"].ToString());
			this.name = table["name"].ToString();
			this.down_limit = int.Parse(table["down_limit"].ToString());
			this.up_limit = int.Parse(table["up_limit"].ToString());
			this.food = float.Parse(table["food"].ToString());
			this.male_rate = int.Parse(table["male_rate"].ToString());
		}
		public int id;
		public string name;
		public int down_limit;
		public int up_limit;
		public float food;
		public int male_rate;
	}
}
