/*
 * Holds one enemy raid loss row: a level, the other_weight and self_weight pair, a loss range and
 * a description text. All six keys are required.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 敌袭损失
    // 用于每次敌袭所造成的损失
    public class BehitLoss
    {
        public int level;           // 级别 分为多个级别：以便同时处理多样性 即同一组名称不同结果取其一

        public int other_weight;    // 权重: 敌人
        public int self_weight;     // 权重: 当前

        /// <summary>
        /// down_loss and up_loss are read as two separate bounds; neither is clamped or ordered
        /// here.
        /// </summary>
        public int down_loss;       // 损失限制：
        public int up_loss;         // 损失限制：

        public string desc;         // 描述：

        public BehitLoss(Hashtable table)
        {
            level = int.Parse(table["level"].ToString());

            other_weight = int.Parse(table["other_weight"].ToString());
            self_weight = int.Parse(table["self_weight"].ToString());

            down_loss = int.Parse(table["down_loss"].ToString());
            up_loss = int.Parse(table["up_loss"].ToString());

            desc = table["desc"].ToString();
        }
    }
}
