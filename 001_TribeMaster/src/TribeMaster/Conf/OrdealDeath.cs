/*
 * Reads three whole numbers, ordeal_id, tech_id and death_rate, from one Hashtable row; each key
 * must be present.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class OrdealDeath
	{
		public OrdealDeath(Hashtable table)
		{
			this.ordeal_id = int.Parse(table["ordeal_id"].ToString());
			this.tech_id = int.Parse(table["tech_id"].ToString());
			this.death_rate = int.Parse(table["death_rate"].ToString());
		}
		public int ordeal_id;
		public int tech_id;
		public int death_rate;
	}
}
