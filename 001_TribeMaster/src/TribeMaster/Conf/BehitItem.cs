/*
 * Holds one enemy raid row: an id, a name and two integer weights, other_weight and self_weight.
 * Every key is required.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 敌袭道具
    public class BehitItem
    {
        public int id;

        public string name;

        public int other_weight;
        public int self_weight;

        public BehitItem(Hashtable table)
        {
            id = int.Parse(table["id"].ToString());

            name = table["name"].ToString();

            other_weight = int.Parse(table["other_weight"].ToString());
            self_weight = int.Parse(table["self_weight"].ToString());
        }
    }
}
