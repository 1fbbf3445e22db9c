/*
 * Reads a whole-number year and two text values from a Hashtable row; all three keys are required
 * and none gets a default.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class EndingWarn
	{
		public EndingWarn(Hashtable table)
		{
			this.year = int.Parse(table["year"].ToString());
			this.popup = table["popup"].ToString();
			this.record = table["record"].ToString();
		}
		public int year;
		public string popup;
		public string record;
	}
}
