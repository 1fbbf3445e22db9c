/*
 * Reads a whole-number id plus a text key and name from one Hashtable row; all three are required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class SocialItem
	{
		public SocialItem(Hashtable table)
		{
			this.id = int.Parse(table["id"].ToString());
			this.key = table["key"].ToString();
			this.name = table["name"].ToString();
		}
		public int id;
		public string key;
		public string name;
	}
}
