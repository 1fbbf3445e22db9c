/*
 * Holds one beast row. EffectObject parses its shared effect fields first, then id, kind, name,
 * power, the capture day bounds and the effect text are read. down_days and up_days are taken as
 * given from the data.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 野兽道具
    public class BeastItem : EffectObject
    {
        public int id;          
        public int kind;
        public string name;

        public int power;

        public int down_days;   // 捕获最低期限
        public int up_days;     // 捕获最高期限

        public string effect_desc;          // 捕获的效果

        public BeastItem(Hashtable table)
            : base(table)
        {
            id = int.Parse(table["id"].ToString());
            kind = int.Parse(table["kind"].ToString());
            name = table["name"].ToString();
            power = int.Parse(table["power"].ToString());

            down_days = int.Parse(table["down_days"].ToString());
            up_days = int.Parse(table["up_days"].ToString());

            effect_desc = table["effect_desc"].ToString();
        }
    }
}
