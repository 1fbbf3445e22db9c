/*
 * Holds one beast category row read from a config table. It has kind, ident and relation
 * identifiers, die_ values for fortune, impact, physic, wisdom and talent, an out_impact value,
 * and texts for the die, out and occur cases. Every integer key must parse as an integer.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 野兽大类
    public class BeastKind
    {
        public int kind;

        public string name;
        public string desc;

        public int ident;
        public int relation;

        public int die_fortune;
        public int die_impact;
        public int die_physic;

        public int die_wisdom;
        public int die_talent;

        public int out_impact;

        public string die_desc;
        public string out_desc;
        public string occur_desc;

        public BeastKind(Hashtable table)
        {
            kind = int.Parse(table["kind"].ToString());

            name = table["name"].ToString();
            desc = table["desc"].ToString();

            ident = int.Parse(table["ident"].ToString());
            relation = int.Parse(table["relation"].ToString());

            die_fortune = int.Parse(table["die_fortune"].ToString());
            die_impact = int.Parse(table["die_impact"].ToString());
            die_physic = int.Parse(table["die_physic"].ToString());

            die_wisdom = int.Parse(table["die_wisdom"].ToString());
            die_talent = int.Parse(table["die_talent"].ToString());

            out_impact = int.Parse(table["out_impact"].ToString());

            // All three description strings are required; a missing key returns null, and calling
            // ToString on it throws.
            die_desc = table["die_desc"].ToString();
            out_desc = table["out_desc"].ToString();
            occur_desc = table["occur_desc"].ToString();
        }
    }
}
