/*
 * Holds an active event row: an id, key and name, plus separate adr_ and ios_ description and key
 * strings. All seven keys must be present in the table, or construction throws.
 */
using System.Collections;

namespace TribeMaster.Conf
{
    // 主动事件
    public class ActiveItem
    {
        public int id;
        public string key;
        public string name;

        public string adr_desc;
        public string ios_desc;
        public string adr_key;
        public string ios_key;

        public ActiveItem(Hashtable table)
        {
            id = int.Parse(table["id"].ToString());
            key = table["key"].ToString();
            name = table["name"].ToString();
            
            adr_desc = table["adr_desc"].ToString();
            ios_desc = table["ios_desc"].ToString();
            adr_key = table["adr_key"].ToString();
            ios_key = table["ios_key"].ToString();
        }    
    }
}
