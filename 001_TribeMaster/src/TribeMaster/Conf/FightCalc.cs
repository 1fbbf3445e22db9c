/*
 * Reads one row holding a section number, two float ratios, five whole numbers and three text
 * values. down_ratio and up_ratio go through float.Parse, so they accept fractions like 0.75. The
 * weight, result and loss columns go through int.Parse and reject fractions with FormatException.
 * Every key is required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class FightCalc
	{
		public FightCalc(Hashtable table)
		{
			this.section = int.Parse(table["section"].ToString());
			this.down_ratio = float.Parse(table["down_ratio"].ToString());
			this.up_ratio = float.Parse(table["up_ratio"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
			this.result = int.Parse(table["result"].ToString());
			this.down_lossa = int.Parse(table["down_lossa"].ToString());
			this.up_lossa = int.Parse(table["up_lossa"].ToString());
			this.down_lossd = int.Parse(table["down_lossd"].ToString());
			this.up_lossd = int.Parse(table["up_lossd"].ToString());
			this.attack_desc = table["attack_desc"].ToString();
			this.defense_desc = table["defense_desc"].ToString();
			this.result_desc = table["result_desc"].ToString();
		}
		public int section;
		public float down_ratio;
		public float up_ratio;
		public int weight;
		public int result;
		public int down_lossa;
		public int up_lossa;
		public int down_lossd;
		public int up_lossd;
		public string attack_desc;
		public string defense_desc;
		public string result_desc;
	}
}
