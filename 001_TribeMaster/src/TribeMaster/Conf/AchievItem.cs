/*
 * Holds one achievement row read from a decoded config table. EffectObject reads its shared fields
 * from the same table first. Every key here must be present, because ToString on a missing key's
 * null value throws, and the numeric ones must parse as integers.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 成就道具
    public class AchievItem : EffectObject
    {
        public int id;      // 成就标识
        public int kind;    // 成就组类型 统计分组id
        public int next;    // 成就组下一等级

        public string name; // 成就名称
        public string desc; // 成就说明 描述成就触发时提示的一段话

        public int limit;   // 成就触发阀值  

        public AchievItem(Hashtable table)
            : base(table)
        {
            id = int.Parse(table["id"].ToString());
            kind = int.Parse(table["kind"].ToString());
            next = int.Parse(table["next"].ToString());

            name = table["name"].ToString();
            desc = table["desc"].ToString();

            limit = int.Parse(table["limit"].ToString());
        }
    }
}
