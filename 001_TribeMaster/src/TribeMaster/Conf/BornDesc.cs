/*
 * Pairs a level number with its description text, both read from a config table.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 好运说明
    // 用于：4种不同的说明 4种不同的情况
    public class BornDesc
    {
        public int level;
        public string desc;

        public BornDesc(Hashtable table)
        {
            level = int.Parse(table["level"].ToString());
            desc = table["desc"].ToString();
        }
    }
}
