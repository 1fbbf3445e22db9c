/*
 * Reads a type, a name and three weights from one Hashtable row. The weights are parsed with
 * int.Parse, and every column is required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class SocialAsset
	{
		public SocialAsset(Hashtable table)
		{
			this.type = int.Parse(table["type"].ToString());
			this.name = table["name"].ToString();
			this.exsort_weight = int.Parse(table["exsort_weight"].ToString());
			this.give_weight = int.Parse(table["give_weight"].ToString());
			this.swap_weight = int.Parse(table["swap_weight"].ToString());
		}
		public int type;
		public string name;
		public int exsort_weight;
		public int give_weight;
		public int swap_weight;
	}
}
