using System.Collections;
namespace TribeMaster.Conf
{
	/// <summary>
	/// Guide mode name with its open value.
	/// </summary>
	public class GuideMode
	{
		public GuideMode(Hashtable table)
		{
			this.name = table["name"].ToString();
			this.open = int.Parse(table["open"].ToString());
		}
		public string name;
		public int open;
	}
}
