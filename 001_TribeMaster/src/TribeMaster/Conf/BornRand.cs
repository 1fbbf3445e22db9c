/*
 * Holds one random name row: an id, an age range from down_age to up_age, a selection weight and a
 * male flag, all parsed as integers.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 出生随机名字
    // 即 赠名
    public class BornRand
    {
        public int id;
        public int down_age;
        public int up_age;
        public int weight;
        public int male;

        public BornRand(Hashtable table)
        {
            id = int.Parse(table["id"].ToString());
            down_age = int.Parse(table["down_age"].ToString());
            up_age = int.Parse(table["up_age"].ToString());
            weight = int.Parse(table["weight"].ToString());
            male = int.Parse(table["male"].ToString());
        }
    }
}
