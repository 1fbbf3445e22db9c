/*
 * Reads one row of id, grade, name, description and count_limit, plus the positive entries of its
 * tech_limit array.
 */
using System.Collections;
using System.Collections.Generic;
namespace TribeMaster.Conf
{
	public class LegendItem
	{
		public LegendItem(Hashtable table)
		{
			this.id = int.Parse(table["id"].ToString());
			this.grade = int.Parse(table["grade"].ToString());
			this.name = table["name"].ToString();
			this.desc = table["desc"].ToString();
			this.count_limit = int.Parse(table["count_limit"].ToString());
			this.tech_limit = new List<int>();
			int value = 0;
			// tech_limit must be an ArrayList, or the cast yields null and Count throws. Entries
			// keep their order and values at or below zero are dropped, so [5, 0, -1, 7] keeps [5,
			// 7].
			ArrayList arrayList = table["tech_limit"] as ArrayList;
			for (int i = 0; i < arrayList.Count; i++)
			{
				value = int.Parse(arrayList[i].ToString());
				if (value > 0)
				{
					this.tech_limit.Add(value);
				}
			}
		}
		public int id;
		public int grade;
		public string name;
		public string desc;
		public int count_limit;
		public List<int> tech_limit;
	}
}
