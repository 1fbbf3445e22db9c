/*
 * Reads a text key, a text message and a whole-number code from one Hashtable row; all three are
 * required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class HykbRecode
	{
		public HykbRecode(Hashtable table)
		{
			this.key = table["key"].ToString();
			this.msg = table["msg"].ToString();
			this.code = int.Parse(table["code"].ToString());
		}
		public string key;
		public int code;
		public string msg;
	}
}
