/*
 * Extends the effect map with one row of field settings: a name and whole numbers, plus
 * study_limit. study_limit is the only column here parsed as float, so it alone may hold a
 * fraction such as 0.5. Every column is required, and the base constructor fills effects before
 * these fields are read.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class FieldItem : EffectObject
	{
		public FieldItem(Hashtable table) : base(table)
		{
			this.id = int.Parse(table["id"].ToString());
			this.name = table["name"].ToString();
			this.open = int.Parse(table["open"].ToString());
			this.work = int.Parse(table["work"].ToString());
			this.figure = int.Parse(table["figure"].ToString());
			this.notify_limit = int.Parse(table["notify_limit"].ToString());
			this.study_limit = float.Parse(table["study_limit"].ToString());
			this.awake_limit = int.Parse(table["awake_limit"].ToString());
			this.work_limit = int.Parse(table["work_limit"].ToString());
			this.social = int.Parse(table["social"].ToString());
		}
		public int id;
		public string name;
		public int open;
		public int work;
		public int figure;
		public int notify_limit;
		public float study_limit;
		public int awake_limit;
		public int work_limit;
		public int social;
	}
}
