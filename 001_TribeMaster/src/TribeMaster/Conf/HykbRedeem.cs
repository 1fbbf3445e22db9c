/*
 * Reads a kind, a name, a description and a list of positive whole numbers from the goods array of
 * one Hashtable row.
 */
using System.Collections;
using System.Collections.Generic;
namespace TribeMaster.Conf
{
	public class HykbRedeem
	{
		public HykbRedeem(Hashtable table)
		{
			this.kind = int.Parse(table["kind"].ToString());
			this.name = table["name"].ToString();
			this.desc = table["desc"].ToString();
			this.goods = new List<int>();
			int value = 0;
			// goods must be an ArrayList, or the cast yields null and Count throws. Entries keep
			// their order, zero and negative values are dropped, and duplicates stay, so [3, 0, 3]
			// gives [3, 3].
			ArrayList arrayList = table["goods"] as ArrayList;
			for (int i = 0; i < arrayList.Count; i++)
			{
				value = int.Parse(arrayList[i].ToString());
				if (value > 0)
				{
					this.goods.Add(value);
				}
			}
		}
		public int kind;
		public string name;
		public string desc;
		public List<int> goods;
	}
}
