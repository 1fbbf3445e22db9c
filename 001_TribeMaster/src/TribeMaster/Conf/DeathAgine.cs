/*
 * Builds one row of four whole numbers from a Hashtable, converting each value with ToString and
 * int.Parse; every key must be present, or the constructor throws.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class DeathAgine
	{
		public DeathAgine(Hashtable table)
		{
			this.down_medical = int.Parse(table["down_medical"].ToString());
			this.up_medical = int.Parse(table["up_medical"].ToString());
			this.death_rate = int.Parse(table["death_rate"].ToString());
			this.age_limit = int.Parse(table["age_limit"].ToString());
		}
		public int down_medical;
		public int up_medical;
		public int death_rate;
		public int age_limit;
	}
}
