/*
 * Reads down_limit, up_limit, repute and help_id as whole numbers from one Hashtable row; each key
 * must exist and hold integer text.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class SocialAttack
	{
		public SocialAttack(Hashtable table)
		{
			this.down_limit = int.Parse(table["down_limit"].ToString());
			this.up_limit = int.Parse(table["up_limit"].ToString());
			this.repute = int.Parse(table["repute"].ToString());
			this.help_id = int.Parse(table["help_id"].ToString());
		}
		public int down_limit;
		public int up_limit;
		public int repute;
		public int help_id;
	}
}
