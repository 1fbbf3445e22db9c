/*
 * Holds one birth row: id, level, fortune, impact, repute, physic and wisdom as integers, plus
 * two-element talent and count arrays taken from JSON lists. Every key is required.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 出生道具
    public class BornItem
    {
        public int id;
        public int level;

        public int fortune;         // 运气

        public int impact;          // 枪法
        public int repute;          // 名望
        public int physic;          // 体力

        public int wisdom;          // 智慧
        public int[] talent;          // 天赋

        public int[] count;           // 出生后初始量

        public BornItem(Hashtable table)
        {
            id = int.Parse(table["id"].ToString());
            level = int.Parse(table["level"].ToString());

            fortune = int.Parse(table["fortune"].ToString());

            impact = int.Parse(table["impact"].ToString());
            repute = int.Parse(table["repute"].ToString());
            physic = int.Parse(table["physic"].ToString());

            wisdom = int.Parse(table["wisdom"].ToString());
            talent = new int[2];

            // talent and count must be lists with at least two elements. Only the first two are
            // read, so [1,2,3] gives {1,2}, while a one-element list or a missing key throws.
            ArrayList temp = table["talent"] as ArrayList;
            talent[0] = int.Parse(temp[0].ToString());
            talent[1] = int.Parse(temp[1].ToString());

            count = new int[2];
            temp = table["count"] as ArrayList;
            count[0] = int.Parse(temp[0].ToString());
            count[1] = int.Parse(temp[1].ToString());
        }
    }
}
