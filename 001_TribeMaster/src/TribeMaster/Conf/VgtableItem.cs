/*
 * Config row for a plant: its id, parsed from text, and its name. CollectHarveTrigger draws from
 * these ids.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    public class VgtableItem
    {
        public int id;
        public string name;

        public VgtableItem(Hashtable table)
        {
            id = int.Parse(table["id"].ToString());
            name = table["name"].ToString();
        }
    }
}
