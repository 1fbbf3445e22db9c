/*
 * Holds one descendant birth range row linking a parent value to a child value, with a weight and
 * a rate range from down_rate to up_rate. Every key is required.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 子孙出生区间
    public class ChildField
    {
        public int parent;
        public int child;

        public int weight;

        public int down_rate;
        public int up_rate;

        public ChildField(Hashtable table)
        {
            parent = int.Parse(table["parent"].ToString());
            child = int.Parse(table["child"].ToString());

            weight = int.Parse(table["weight"].ToString());

            down_rate = int.Parse(table["down_rate"].ToString());
            up_rate = int.Parse(table["up_rate"].ToString());
        }
    }
}
