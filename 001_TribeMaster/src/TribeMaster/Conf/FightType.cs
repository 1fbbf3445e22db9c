/*
 * Reads one row with a type, a name, two float ratios and three whole-number impacts. Only the two
 * ratios are parsed as float; every key is required and none has a default.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class FightType
	{
		public FightType(Hashtable table)
		{
			this.type = int.Parse(table["type"].ToString());
			this.name = table["name"].ToString();
			this.down_ratio = float.Parse(table["down_ratio"].ToString());
			this.up_ratio = float.Parse(table["up_ratio"].ToString());
			this.win_impact = int.Parse(table["win_impact"].ToString());
			this.fail_impact = int.Parse(table["fail_impact"].ToString());
			this.draw_impact = int.Parse(table["draw_impact"].ToString());
		}
		public int type;
		public string name;
		public float down_ratio;
		public float up_ratio;
		public int win_impact;
		public int fail_impact;
		public int draw_impact;
	}
}
