using System.Collections;
namespace TribeMaster.Conf
{
	public class OrdealSocial
	{
		public OrdealSocial(Hashtable table)
		{
			this.ordeal_id = int.Parse(table["ordeal_id"].ToString());
			this.level = int.Parse(table["level"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
			this.death_down = int.Parse(table["death_down"].ToString());
			this.death_up = int.Parse(table["death_up"].ToString());
			this.death_desc = table["death_desc"].ToString();
		}
		public int ordeal_id;
		public int level;
		public int weight;
		public int death_down;
		public int death_up;
		public string death_desc;
	}
}
