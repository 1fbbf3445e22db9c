/*
 * Reads one ordeal row: eight whole numbers, a name and description, four optional description
 * texts, and two lists of positive whole numbers from the must and advice arrays. The required
 * columns throw if absent, and the optional texts default to string.Empty. Both arrays must be
 * present as ArrayLists.
 */
using System.Collections;
using System.Collections.Generic;
namespace TribeMaster.Conf
{
	public class OrdealItem
	{
		public OrdealItem(Hashtable table)
		{
			this.index = int.Parse(table["index"].ToString());
			this.kind = int.Parse(table["kind"].ToString());
			this.id = int.Parse(table["id"].ToString());
			this.name = table["name"].ToString();
			this.desc = table["desc"].ToString();
			this.power = int.Parse(table["power"].ToString());
			this.social_death = int.Parse(table["social_death"].ToString());
			this.death_rate = int.Parse(table["death_rate"].ToString());
			this.death_type = int.Parse(table["death_type"].ToString());
			this.ending_type = int.Parse(table["ending_type"].ToString());
			// start_desc, end_desc, sucs_desc and fail_desc are each optional and fall back to
			// string.Empty, so none of them is left null.
			if (table.ContainsKey("start_desc"))
			{
				this.start_desc = table["start_desc"].ToString();
			}
			else
			{
				this.start_desc = string.Empty;
			}
			if (table.ContainsKey("end_desc"))
			{
				this.end_desc = table["end_desc"].ToString();
			}
			else
			{
				this.end_desc = string.Empty;
			}
			if (table.ContainsKey("sucs_desc"))
			{
				this.sucs_desc = table["sucs_desc"].ToString();
			}
			else
			{
				this.sucs_desc = string.Empty;
			}
			if (table.ContainsKey("fail_desc"))
			{
				this.fail_desc = table["fail_desc"].ToString();
			}
			else
			{
				this.fail_desc = string.Empty;
			}
			this.musts = new List<int>();
			int value = 0;
			// Entries of must are kept, in order, only when above zero, so [4, 0, 9] gives musts
			// [4, 9]. A missing must key makes the cast null, and Count then throws.
			ArrayList arrayList = table["must"] as ArrayList;
			for (int i = 0; i < arrayList.Count; i++)
			{
				value = int.Parse(arrayList[i].ToString());
				if (value > 0)
				{
					this.musts.Add(value);
				}
			}
			this.advices = new List<int>();
			// arrayList and value are reused for the advice array, which follows the same rule:
			// zero and negative entries are dropped and duplicates are kept.
			arrayList = table["advice"] as ArrayList;
			for (int j = 0; j < arrayList.Count; j++)
			{
				value = int.Parse(arrayList[j].ToString());
				if (value > 0)
				{
					this.advices.Add(value);
				}
			}
		}
		public int index;
		public int kind;
		public int id;
		public string name;
		public string desc;
		public int power;
		public int death_rate;
		public int social_death;
		public int death_type;
		public int ending_type;
		public string start_desc;
		public string end_desc;
		public string sucs_desc;
		public string fail_desc;
		public List<int> musts;
		public List<int> advices;
	}
}
