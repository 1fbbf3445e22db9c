/*
 * Config row holding only an id, parsed from the table's id entry as text.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    public class SourceItem
    {
        public int id;

        public SourceItem(Hashtable table)
        {
            id = int.Parse(table["id"].ToString());
        }
    }
}
