/*
 * Reads six values from one Hashtable row, all parsed as float, so whole numbers such as "3" and
 * fractions such as "2.5" are both accepted. Every key is required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class SectionFood
	{
		public SectionFood(Hashtable table)
		{
			this.section = float.Parse(table["section"].ToString());
			this.down_limit = float.Parse(table["down_limit"].ToString());
			this.up_limit = float.Parse(table["up_limit"].ToString());
			this.down_physic = float.Parse(table["down_physic"].ToString());
			this.up_physic = float.Parse(table["up_physic"].ToString());
			this.physic = float.Parse(table["physic"].ToString());
		}
		public float section;
		public float down_limit;
		public float up_limit;
		public float down_physic;
		public float up_physic;
		public float physic;
	}
}
