/*
 * Reads one popup row from a Hashtable. key, title, content and a whole-number limit are required,
 * while first, second, third, fourth, sound and record are optional text values. Missing optional
 * values become string.Empty, so every string field is non-null after construction.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class PopupInfo
	{
		public PopupInfo(Hashtable table)
		{
			this.key = table["key"].ToString();
			this.title = table["title"].ToString();
			this.content = table["content"].ToString();
			// limit is the only numeric column; it must be integer text, so a value like "2.5"
			// throws FormatException.
			this.limit = int.Parse(table["limit"].ToString());
			if (table.ContainsKey("first"))
			{
				this.first = table["first"].ToString();
			}
			else
			{
				this.first = string.Empty;
			}
			if (table.ContainsKey("second"))
			{
				this.second = table["second"].ToString();
			}
			else
			{
				this.second = string.Empty;
			}
			if (table.ContainsKey("third"))
			{
				this.third = table["third"].ToString();
			}
			else
			{
				this.third = string.Empty;
			}
			if (table.ContainsKey("fourth"))
			{
				this.fourth = table["fourth"].ToString();
			}
			else
			{
				this.fourth = string.Empty;
			}
			if (table.ContainsKey("sound"))
			{
				this.sound = table["sound"].ToString();
			}
			else
			{
				this.sound = string.Empty;
			}
			if (table.ContainsKey("record"))
			{
				this.record = table["record"].ToString();
			}
			else
			{
				this.record = string.Empty;
			}
		}
		public string key;
		public string title;
		public string content;
		public int limit;
		public string first;
		public string second;
		public string third;
		public string fourth;
		public string sound;
		public string record;
	}
}
