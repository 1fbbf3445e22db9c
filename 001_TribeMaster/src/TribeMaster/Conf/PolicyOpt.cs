/*
 * Extends the effect map with an id, opt, name and desc from the same row; base(table) fills
 * effects before these are read.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class PolicyOpt : EffectObject
	{
		public PolicyOpt(Hashtable table) : base(table)
		{
			this.id = int.Parse(table["id"].ToString());
			this.opt = int.Parse(table["opt"].ToString());
			this.name = table["name"].ToString();
			this.desc = table["desc"].ToString();
		}
		public int id;
		public int opt;
		public string name;
		public string desc;
	}
}
