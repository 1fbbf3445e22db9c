/*
 * Holds one fortune level row read from a config table: the level number plus how many goods and
 * tribe events it allows.
 */
using System.Collections;
using UnityEngine;

namespace TribeMaster.Conf
{
    public class FortuneLevel
    {
        public int level;                               // 等级

        public int goods_search;                        // 可生成货物数量

        public int tribe_search;                        // 可发生部落事件数量

        /// <summary>
        /// Each key must be present and hold an integer string, or the missing key throws
        /// NullReferenceException and bad text throws FormatException.
        /// </summary>
        public FortuneLevel(Hashtable table)
        {
            level = int.Parse(table["level"].ToString());

            goods_search = int.Parse(table["goods_search"].ToString());

            tribe_search = int.Parse(table["tribe_search"].ToString());
        }
    }
}
