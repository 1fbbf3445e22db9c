/*
 * Reads a type, a sort value and a name from a Hashtable row; all three keys are required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class FigureType
	{
		public FigureType(Hashtable table)
		{
			this.type = int.Parse(table["type"].ToString());
			this.sort = int.Parse(table["sort"].ToString());
			this.name = table["name"].ToString();
		}
		public int type;
		public int sort;
		public string name;
	}
}
