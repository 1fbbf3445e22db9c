/*
 * Builds an assist item record from a config Hashtable by copying its key, name and desc entries
 * as strings.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 辅助道具
    // 用于：降低消耗数值
    public class AssistItem
    {
        public string key;          // 标识
        public string name;         // 名称
        public string desc;         // 描述

        public AssistItem(Hashtable table)
        {
            // All three entries must be present and non-null, or the ToString call throws.
            key = table["key"].ToString();
            name = table["name"].ToString();
            desc = table["desc"].ToString();
        }
    }
}
