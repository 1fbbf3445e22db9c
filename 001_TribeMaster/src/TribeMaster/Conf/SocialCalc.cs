/*
 * Reads one row of seven whole numbers from a Hashtable: id, rate, three limits, resort_limit and
 * repute. Every key must be present and hold integer text, or the null lookup or int.Parse throws.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class SocialCalc
	{
		public SocialCalc(Hashtable table)
		{
			this.id = int.Parse(table["id"].ToString());
			this.rate = int.Parse(table["rate"].ToString());
			this.down_limit = int.Parse(table["down_limit"].ToString());
			this.up_limit = int.Parse(table["up_limit"].ToString());
			this.other_limit = int.Parse(table["other_limit"].ToString());
			this.resort_limit = int.Parse(table["resort_limit"].ToString());
			this.repute = int.Parse(table["repute"].ToString());
		}
		public int id;
		public int rate;
		public int down_limit;
		public int up_limit;
		public int other_limit;
		public int resort_limit;
		public int repute;
	}
}
