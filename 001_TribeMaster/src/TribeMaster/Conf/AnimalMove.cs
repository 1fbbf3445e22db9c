/*
 * Holds one animal trait outcome row. After EffectObject reads its shared fields, the section,
 * weight and the two loss bounds are parsed as integers, the two power multipliers as floats, and
 * loss_desc as text. Every key must be present.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 动物行动
    // 用于给动物添加特性
    public class AnimalMove : EffectObject
    {
        public int section;                     // 区域 分为多个区域：以便同时处理多样性 即同一组名称不同结果取其一

        public float down_power;                // 效果乘数: 动物克制
        public float up_power;                  // 效果乘数: 动物相同

        public int weight;                      // 结果权重 用于选择结果，同组下选取一项 如果只设定一项，则不论权重都会触发

        public int down_loss;                   // 损失限制：对于克制
        public int up_loss;                     // 损失限制：对于相同

        public string loss_desc;                // 损失描述：文本显示
        
        public AnimalMove(Hashtable table)
            : base(table)
        {
            section = int.Parse(table["section"].ToString());

            // float.Parse follows the current culture, so the decimal separator in the data must
            // match it, for example 1.5 rather than 1,5 under a dot-decimal culture.
            down_power = float.Parse(table["down_power"].ToString());
            up_power = float.Parse(table["up_power"].ToString());

            weight = int.Parse(table["weight"].ToString());

            down_loss = int.Parse(table["down_loss"].ToString());
            up_loss = int.Parse(table["up_loss"].ToString());

            loss_desc = table["loss_desc"].ToString();
        }
    }
}
