/*
 * Reads section, two limits and three wisdom values from one Hashtable row, all with float.Parse,
 * which accepts both "4" and "0.25". A missing key makes the constructor throw, so no partly
 * filled object is returned.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class SectionQuiz
	{
		public SectionQuiz(Hashtable table)
		{
			this.section = float.Parse(table["section"].ToString());
			this.down_limit = float.Parse(table["down_limit"].ToString());
			this.up_limit = float.Parse(table["up_limit"].ToString());
			this.down_wisdom = float.Parse(table["down_wisdom"].ToString());
			this.up_wisdom = float.Parse(table["up_wisdom"].ToString());
			this.wisdom = float.Parse(table["wisdom"].ToString());
		}
		public float section;
		public float down_limit;
		public float up_limit;
		public float down_wisdom;
		public float up_wisdom;
		public float wisdom;
	}
}
