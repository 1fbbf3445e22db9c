/*
 * Holds an ad group row of three integers, kind, born and fortune, each parsed from the text form
 * of its table value.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 广告组分类
    public class AdvertKind
    {
        public int kind;        // 种类

        public int born;        // 出生条件
        public int fortune;     // 运气要求 为了方便设计代码
        
        public AdvertKind(Hashtable table)
        {
            kind = int.Parse(table["kind"].ToString());

            born = int.Parse(table["born"].ToString());
            fortune = int.Parse(table["fortune"].ToString());
        }
    }
}
