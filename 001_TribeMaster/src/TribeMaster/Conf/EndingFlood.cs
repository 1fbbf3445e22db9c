/*
 * Copies one row of three whole numbers and one text value out of a Hashtable; each key must
 * exist, since a missing one gives null and ToString then throws.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class EndingFlood
	{
		public EndingFlood(Hashtable table)
		{
			this.step = int.Parse(table["step"].ToString());
			this.type = int.Parse(table["type"].ToString());
			this.limit = int.Parse(table["limit"].ToString());
			this.talk = table["talk"].ToString();
		}
		public int step;
		public int type;
		public int limit;
		public string talk;
	}
}
