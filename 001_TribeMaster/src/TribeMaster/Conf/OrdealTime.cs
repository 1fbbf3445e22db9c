/*
 * Reads index, warn_year, start_year and end_year, plus a set of the positive values in the
 * limit_tribe array of one Hashtable row.
 */
using System.Collections;
using System.Collections.Generic;
namespace TribeMaster.Conf
{
	public class OrdealTime
	{
		public OrdealTime(Hashtable table)
		{
			this.index = int.Parse(table["index"].ToString());
			this.warn_year = int.Parse(table["warn_year"].ToString());
			this.start_year = int.Parse(table["start_year"].ToString());
			this.end_year = int.Parse(table["end_year"].ToString());
			// limit_tribe is a HashSet, so repeated entries collapse and their order is not
			// guaranteed: [2, 0, 2, 5] yields {2, 5}. The array itself must be present as an
			// ArrayList.
			this.limit_tribe = new HashSet<int>();
			int value = 0;
			ArrayList arrayList = table["limit_tribe"] as ArrayList;
			for (int i = 0; i < arrayList.Count; i++)
			{
				value = int.Parse(arrayList[i].ToString());
				if (value > 0)
				{
					this.limit_tribe.Add(value);
				}
			}
		}
		public int index;
		public int warn_year;
		public int start_year;
		public int end_year;
		public HashSet<int> limit_tribe;
	}
}
