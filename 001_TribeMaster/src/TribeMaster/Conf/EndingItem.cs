/*
 * Reads a whole-number type and a text description from a Hashtable row; both keys are required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class EndingItem
	{
		public EndingItem(Hashtable table)
		{
			this.type = int.Parse(table["type"].ToString());
			this.desc = table["desc"].ToString();
		}
		public int type;
		public string desc;
	}
}
