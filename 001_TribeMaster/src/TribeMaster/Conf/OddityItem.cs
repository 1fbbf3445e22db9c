/*
 * Reads an id, a name and a weight from one Hashtable row; every key is required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class OddityItem
	{
		public OddityItem(Hashtable table)
		{
			this.id = int.Parse(table["id"].ToString());
			this.name = table["name"].ToString();
			this.weight = int.Parse(table["weight"].ToString());
		}
		public int id;
		public string name;
		public int weight;
	}
}
