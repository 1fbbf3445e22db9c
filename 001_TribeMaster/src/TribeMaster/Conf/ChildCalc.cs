/*
 * Holds one descendant direction row keyed by father and mother values. It names a field and a
 * rate range from down_rate to up_rate, all parsed as integers from the table.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 子孙方向筛选
    public class ChildCalc
    {
        public int father;
        public int mother;

        public int field;

        public int down_rate;
        public int up_rate;

        public ChildCalc(Hashtable table)
        {
            father = int.Parse(table["father"].ToString());
            mother = int.Parse(table["mother"].ToString());

            field = int.Parse(table["field"].ToString());

            down_rate = int.Parse(table["down_rate"].ToString());
            up_rate = int.Parse(table["up_rate"].ToString());
        }
    }
}
