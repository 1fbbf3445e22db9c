/*
 * Reads a text key and name, three whole numbers and three optional text values from one Hashtable
 * row.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class SocialHandle
	{
		public SocialHandle(Hashtable table)
		{
			this.key = table["key"].ToString();
			this.name = table["name"].ToString();
			this.limit = int.Parse(table["limit"].ToString());
			this.fortune = int.Parse(table["fortune"].ToString());
			this.relation = int.Parse(table["relation"].ToString());
			// verify, record1 and record2 become string.Empty when their keys are absent; key,
			// name, limit, fortune and relation are required.
			this.verify = ((!table.ContainsKey("verify")) ? string.Empty : table["verify"].ToString());
			this.record1 = ((!table.ContainsKey("record1")) ? string.Empty : table["record1"].ToString());
			this.record2 = ((!table.ContainsKey("record2")) ? string.Empty : table["record2"].ToString());
		}
		public string key;
		public string name;
		public int limit;
		public int fortune;
		public int relation;
		public string verify;
		public string record1;
		public string record2;
	}
}
