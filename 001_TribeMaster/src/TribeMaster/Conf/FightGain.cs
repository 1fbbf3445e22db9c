/*
 * Reads four whole numbers from a Hashtable row; each must be present and written as an integer,
 * or the constructor throws.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class FightGain
	{
		public FightGain(Hashtable table)
		{
			this.fortune = int.Parse(table["fortune"].ToString());
			this.type = int.Parse(table["type"].ToString());
			this.win_rate = int.Parse(table["win_rate"].ToString());
			this.fail_rate = int.Parse(table["fail_rate"].ToString());
		}
		public int fortune;
		public int type;
		public int win_rate;
		public int fail_rate;
	}
}
