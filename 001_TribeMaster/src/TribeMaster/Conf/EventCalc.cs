/*
 * Reads one row of a text key and four whole numbers from a Hashtable. An int column holding text
 * such as "1.5" or "" makes int.Parse throw FormatException.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class EventCalc
	{
		public EventCalc(Hashtable table)
		{
			this.key = table["key"].ToString();
			this.rate = int.Parse(table["rate"].ToString());
			this.down_limit = int.Parse(table["down_limit"].ToString());
			this.up_limit = int.Parse(table["up_limit"].ToString());
			this.other_limit = int.Parse(table["other_limit"].ToString());
		}
		public string key;
		public int rate;
		public int down_limit;
		public int up_limit;
		public int other_limit;
	}
}
