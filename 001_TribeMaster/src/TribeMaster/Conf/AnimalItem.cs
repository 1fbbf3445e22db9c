/*
 * Holds an animal's id and name read from a config table; both keys are required.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 动物道具
    public class AnimalItem
    {
        public int id;
        public string name;

        public AnimalItem(Hashtable table)
        {
            id = int.Parse(table["id"].ToString());
            name = table["name"].ToString();
        }
    }
}
