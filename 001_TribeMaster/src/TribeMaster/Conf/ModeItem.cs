/*
 * Reads one mode row: a whole-number id, four text values and three whole numbers. All eight keys
 * are required, and the ratio and limit columns must hold integers, since int.Parse rejects
 * fractions such as 1.5.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class ModeItem
	{
		public ModeItem(Hashtable table)
		{
			this.id = int.Parse(table["id"].ToString());
			this.name = table["name"].ToString();
			this.save = table["save"].ToString();
			this.guide = table["guide"].ToString();
			this.suggest = table["suggest"].ToString();
			this.tech_ratio = int.Parse(table["tech_ratio"].ToString());
			this.figure_ratio = int.Parse(table["figure_ratio"].ToString());
			this.work_limit = int.Parse(table["work_limit"].ToString());
		}
		public int id;
		public string name;
		public string save;
		public string guide;
		public string suggest;
		public int tech_ratio;
		public int figure_ratio;
		public int work_limit;
	}
}
