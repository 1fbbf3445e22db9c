/*
 * Reads a policy row of id, grade, name and default_opt from a Hashtable; every key must be
 * present, or the constructor throws.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class PolicyItem
	{
		public PolicyItem(Hashtable table)
		{
			this.id = int.Parse(table["id"].ToString());
			this.grade = int.Parse(table["grade"].ToString());
			this.name = table["name"].ToString();
			this.default_opt = int.Parse(table["default_opt"].ToString());
		}
		public int id;
		public int grade;
		public string name;
		public int default_opt;
	}
}
