/*
 * Reads a name and a whole-number open value from a Hashtable row; both are required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class GuideFunc
	{
		public GuideFunc(Hashtable table)
		{
			this.name = table["name"].ToString();
			this.open = int.Parse(table["open"].ToString());
		}
		public string name;
		public int open;
	}
}
