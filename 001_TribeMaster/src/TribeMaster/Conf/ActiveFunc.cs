/*
 * Holds a function row from config: a func name, normal and active counts, and an active id. All
 * four keys are required, and the three numbers must parse as integers.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 主动功能
    // 常规因素：    必要因素；
    // 附加因素：    可能导致功能失效；
    // 可选因素：    用于增加道具；
    public class ActiveFunc
    {
        public string func;
        public int normal_num;
        public int active_num;
        public int active_id;

        public ActiveFunc(Hashtable table)
        {
            func = table["func"].ToString();
            normal_num = int.Parse(table["normal_num"].ToString());
            active_num = int.Parse(table["active_num"].ToString());
            active_id = int.Parse(table["active_id"].ToString());
        }
    }
}
