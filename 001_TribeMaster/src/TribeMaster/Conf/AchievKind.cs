/*
 * Holds one achievement group row read from a config table. kind and grade identify the group, and
 * stat and use are integer codes. All six keys are required, and every value except name must
 * parse as an integer.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 成就组
    public class AchievKind
    {
        public int kind;        // 种类

        public int grade;       // 等级

        public string name;     // 名称

        public int stat;        // 设置状态 参见：StatusAck

        public int use;         // 状态捷径 参见：UseKind

        public int start;       // 初始状态 默认不设置即 0

        public AchievKind(Hashtable table)
        {
            kind = int.Parse(table["kind"].ToString());
            grade = int.Parse(table["grade"].ToString());

            name = table["name"].ToString();

            stat = int.Parse(table["stat"].ToString());
            use = int.Parse(table["use"].ToString());

            start = int.Parse(table["start"].ToString());
        }
    }
}
