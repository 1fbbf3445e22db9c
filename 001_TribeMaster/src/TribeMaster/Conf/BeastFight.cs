/*
 * Holds one beast fight outcome row bound to a trait by handle. section and weight group and rank
 * alternative outcomes, the two ratios are floats, and result, the loss bounds and loss_desc
 * describe the outcome. All nine keys are required.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 野兽战斗数据
    public class BeastFight
    {
        public int handle;          // 绑定特性

        public int section;         // 区域 分为多个区域：以便同时处理多样性 即同一组名称不同结果取其一

        public float down_ratio;    // 当前特性 打败 其他特性
        public float up_ratio;      // 当前特性 被其他特性 打败

        public int weight;          // 结果权重 用于选择结果，同组下选取一项 如果只设定一项，则不论权重都会触发

        public int result;          // 战斗结果 0 平局 下限失败 上限胜利

        public int down_loss;       // 损失限制：对于当前特性被打败 谨慎处理
        public int up_loss;         // 损失限制：对于当前特性胜利 谨慎处理

        public string loss_desc;    // 损失描述：文本显示

        public BeastFight(Hashtable table)
        {
            handle = int.Parse(table["handle"].ToString());

            section = int.Parse(table["section"].ToString());

            // Both ratios go through float.Parse with the current culture, so their decimal
            // separator must match it.
            down_ratio = float.Parse(table["down_ratio"].ToString());
            up_ratio = float.Parse(table["up_ratio"].ToString());

            weight = int.Parse(table["weight"].ToString());

            result = int.Parse(table["result"].ToString());

            down_loss = int.Parse(table["down_loss"].ToString());
            up_loss = int.Parse(table["up_loss"].ToString());

            loss_desc = table["loss_desc"].ToString();
        }
    }
}
