/*
 * Extends the effect map with an id, grade, name and figure_field read from the same row;
 * base(table) fills effects first.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class OfferItem : EffectObject
	{
		public OfferItem(Hashtable table) : base(table)
		{
			this.id = int.Parse(table["id"].ToString());
			this.grade = int.Parse(table["grade"].ToString());
			this.name = table["name"].ToString();
			this.figure_field = int.Parse(table["figure_field"].ToString());
		}
		public int id;
		public int grade;
		public string name;
		public int figure_field;
	}
}
