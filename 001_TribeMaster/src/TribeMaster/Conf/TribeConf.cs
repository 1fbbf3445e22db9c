/*
 * Configuration records, each built from one decoded JSON row: level bands for fortune, impact,
 * physique, repute and wisdom, plus tribe items, tribe levels, training bands, three kinds of
 * trigger schedule and a weight list. Unlike the Custom* parsers, these constructors apply no
 * defaults. A missing key makes the Hashtable indexer return null, and ToString then throws. Text
 * that does not parse makes int.Parse or float.Parse throw. Either way the exception reaches
 * whoever builds the record. All fields are public and writable.
 */
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Base;

namespace TribeMaster.Conf
{
    /// <summary>
    /// 部落财富配置
    /// </summary>
    public class TribeFortune
    {
        public int level;
        public string name;
        public int down_fortune;
        public int up_fortune;
        public int offer_count;
        public int goods_search;
        public int tribe_search;

        /// <summary>
        /// Seven keys are read; down_fortune and up_fortune are taken as given, with nothing here
        /// checking that one is below the other.
        /// </summary>
        public TribeFortune(Hashtable table)
        {
            level = int.Parse(table["level"].ToString());
            name = table["name"].ToString();
            down_fortune = int.Parse(table["down_fortune"].ToString());
            up_fortune = int.Parse(table["up_fortune"].ToString());
            offer_count = int.Parse(table["offer_count"].ToString());
            goods_search = int.Parse(table["goods_search"].ToString());
            tribe_search = int.Parse(table["tribe_search"].ToString());
        }
    }

    /// <summary>
    /// 部落影响配置
    /// </summary>
    public class TribeImpact
    {
        public int level;
        public string name;
        public int down_impact;
        public int up_impact;

        /// <summary>
        /// Only these four keys are read; any other keys in the row are ignored.
        /// </summary>
        public TribeImpact(Hashtable table)
        {
            level = int.Parse(table["level"].ToString());
            name = table["name"].ToString();
            down_impact = int.Parse(table["down_impact"].ToString());
            up_impact = int.Parse(table["up_impact"].ToString());
        }
    }

    /// <summary>
    /// 部落配置
    /// </summary>
    public class TribeItem
    {
        public int id;
        public string name;
        public int level;
        public int build;
        public int down_repute;
        public int up_repute;

        public TribeItem(Hashtable table)
        {
            id = int.Parse(table["id"].ToString());
            // name keeps the value's text exactly as it appears in the row.
            name = table["name"].ToString();
            level = int.Parse(table["level"].ToString());
            build = int.Parse(table["build"].ToString());
            down_repute = int.Parse(table["down_repute"].ToString());
            up_repute = int.Parse(table["up_repute"].ToString());
        }
    }

    /// <summary>
    /// 部落等级配置
    /// </summary>
    public class TribeLevel
    {
        public int level;
        public string name;
        public int up_limit;
        public int down_limit;
        public int weight;
        public int most_find;
        public int least_find;
        public int new_down;
        public int new_up;
        public int impact;

        /// <summary>
        /// Ten keys are required, and every one except name must be integer text.
        /// </summary>
        public TribeLevel(Hashtable table)
        {
            level = int.Parse(table["level"].ToString());
            name = table["name"].ToString();
            up_limit = int.Parse(table["up_limit"].ToString());
            down_limit = int.Parse(table["down_limit"].ToString());
            weight = int.Parse(table["weight"].ToString());
            most_find = int.Parse(table["most_find"].ToString());
            least_find = int.Parse(table["least_find"].ToString());
            new_down = int.Parse(table["new_down"].ToString());
            new_up = int.Parse(table["new_up"].ToString());
            impact = int.Parse(table["impact"].ToString());
        }
    }

    /// <summary>
    /// 部落体质配置
    /// </summary>
    public class TribePhysic
    {
        public int level;
        public string name;
        public int down_physic;
        public int up_physic;
        public float single_power;
        public int death_rate;
        public int born_rate;

        public TribePhysic(Hashtable table)
        {
            level = int.Parse(table["level"].ToString());
            name = table["name"].ToString();
            down_physic = int.Parse(table["down_physic"].ToString());
            up_physic = int.Parse(table["up_physic"].ToString());
            // single_power is the only float in this record; death_rate and born_rate must be
            // integer text, so a value like 1.5 makes int.Parse throw.
            single_power = float.Parse(table["single_power"].ToString());
            death_rate = int.Parse(table["death_rate"].ToString());
            born_rate = int.Parse(table["born_rate"].ToString());
        }
    }

    /// <summary>
    /// 部落声望配置
    /// </summary>
    public class TribeRepute
    {
        public int level;
        public string name;
        public int down_repute;
        public int up_repute;
        public float relation;
        public float down_change;
        public float up_change;

        public TribeRepute(Hashtable table)
        {
            level = int.Parse(table["level"].ToString());
            name = table["name"].ToString();
            down_repute = int.Parse(table["down_repute"].ToString());
            up_repute = int.Parse(table["up_repute"].ToString());
            // relation and both change values are floats, while the two repute bounds must be
            // integers.
            relation = float.Parse(table["relation"].ToString());
            down_change = float.Parse(table["down_change"].ToString());
            up_change = float.Parse(table["up_change"].ToString());
        }
    }

    /// <summary>
    /// 部落训练配置
    /// </summary>
    public class TribeTrain
    {
        public int down_train;
        public int up_train;
        public float power_ratio;

        /// <summary>
        /// Unlike the level-based records, this one has no level or name, only a training band and
        /// a power ratio.
        /// </summary>
        public TribeTrain(Hashtable table)
        {
            down_train = int.Parse(table["down_train"].ToString());
            up_train = int.Parse(table["up_train"].ToString());
            power_ratio = float.Parse(table["power_ratio"].ToString());
        }
    }

    /// <summary>
    /// 部落智慧配置
    /// </summary>
    public class TribeWisdom
    {
        public int level;
        public string name;
        public int down_wisdom;
        public int up_wisdom;
        public float grow_ratio;
        public int awake_talent;
        public float break_point;

        public TribeWisdom(Hashtable table)
        {
            level = int.Parse(table["level"].ToString());
            name = table["name"].ToString();
            down_wisdom = int.Parse(table["down_wisdom"].ToString());
            up_wisdom = int.Parse(table["up_wisdom"].ToString());
            // grow_ratio is read as is; AllocInfo.Dayhandle later adds 1.0 to it to form a
            // multiplier.
            grow_ratio = float.Parse(table["grow_ratio"].ToString());
            awake_talent = int.Parse(table["awake_talent"].ToString());
            break_point = float.Parse(table["break_point"].ToString());
        }
    }

    /// <summary>
    /// 固定日期触发配置
    /// </summary>
    public class TriggerFixed
    {
        public string key;
        public int mode;
        public int year;
        public int month;
        public int day;

        /// <summary>
        /// All five keys are required; year, month and day are read as plain integers, with no
        /// calendar check.
        /// </summary>
        public TriggerFixed(Hashtable table)
        {
            key = table["key"].ToString();
            mode = int.Parse(table["mode"].ToString());
            year = int.Parse(table["year"].ToString());
            month = int.Parse(table["month"].ToString());
            day = int.Parse(table["day"].ToString());
        }
    }

    /// <summary>
    /// 随机月份触发配置
    /// </summary>
    public class TriggerRand1
    {
        public string key;
        public int mode;
        public int year;
        public List<int> random_month;

        public TriggerRand1(Hashtable table)
        {
            key = table["key"].ToString();
            mode = int.Parse(table["mode"].ToString());
            year = int.Parse(table["year"].ToString());
            random_month = new List<int>();
            // The value goes through an as cast, so anything that is not an array reaches
            // HashCodeTool.Decode as null.
            ArrayList months = table["random_month"] as ArrayList;
            HashCodeTool.Decode(months, random_month);
        }
    }

    /// <summary>
    /// 排除月份触发配置
    /// </summary>
    public class TriggerRand2
    {
        public string key;
        public int mode;
        public int year;
        public HashSet<int> except_month;

        public TriggerRand2(Hashtable table)
        {
            key = table["key"].ToString();
            mode = int.Parse(table["mode"].ToString());
            year = int.Parse(table["year"].ToString());
            // A HashSet keeps each month once, so a month listed twice in the row has no extra
            // effect.
            except_month = new HashSet<int>();
            ArrayList months = table["except_month"] as ArrayList;
            HashCodeTool.Decode(months, except_month);
        }
    }

    /// <summary>
    /// 权重配置
    /// </summary>
    public class WeightObject
    {
        public List<int> weights;
        public int total_weight;

        public WeightObject(Hashtable table)
        {
            // weights keeps the configured order, so index i matches the i-th entry, and
            // total_weight is their sum; for [10, 30, 60] the total is 100.
            total_weight = 0;
            weights = new List<int>();
            int weight;
            ArrayList list = table["weight"] as ArrayList;
            // A missing weight key leaves list null and list.Count throws; an empty array gives a
            // total of 0.
            for (int i = 0; i < list.Count; i++)
            {
                weight = int.Parse(list[i].ToString());
                total_weight += weight;
                weights.Add(weight);
            }
        }
    }
}
