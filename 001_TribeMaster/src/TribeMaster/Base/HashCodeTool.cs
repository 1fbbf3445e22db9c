/*
 * Converts int and string collections to Hashtable and ArrayList, and back again. Encode turns
 * dictionary keys and values into strings, while sets and lists keep their element values in an
 * ArrayList. Decode parses every entry from its ToString, so both strings and boxed numbers read
 * back. It adds to the collection passed in without clearing it. A null collection gives an empty
 * result from Encode, and a null on either side makes Decode do nothing.
 */
using System.Collections.Generic;
using System.Collections;

namespace TribeMaster.Base
{
    /**
     * 哈希编码工具，将HashSet、List等转换为HashTable类型
     */

    public class HashCodeTool
    {
        public static Hashtable Encode(Dictionary<int, int> dict)
        {
            Hashtable ret = new Hashtable();
            if(dict != null)
            {
                foreach(KeyValuePair<int, int> pair in dict)
                {
                    // Keys and values both become strings; for example, {3: 7} becomes {"3": "7"}.
                    ret[pair.Key.ToString()] = pair.Value.ToString();
                }
            }
            return ret;
        }

        public static Hashtable Encode(Dictionary<int, float> dict)
        {
            Hashtable ret = new Hashtable();
            if (dict != null)
            {
                foreach (KeyValuePair<int, float> pair in dict)
                {
                    // Float values are stored with float.ToString, and Decode reads them back with
                    // float.Parse.
                    ret[pair.Key.ToString()] = pair.Value.ToString();
                }
            }
            return ret;
        }

        public static Hashtable Encode(Dictionary<string, int> dict)
        {
            Hashtable ret = new Hashtable();
            if (dict != null)
            {
                foreach (KeyValuePair<string, int> pair in dict)
                {
                    ret[pair.Key] = pair.Value.ToString();
                }
            }
            return ret;
        }

        public static ArrayList Encode(HashSet<int> set)
        {
            ArrayList ret = new ArrayList();
            if(set != null)
            {
                foreach(int value in set)
                {
                    // The array follows the HashSet's enumeration order, which is not insertion
                    // order.
                    ret.Add(value);
                }
            }
            return ret;
        }

        public static ArrayList Encode(HashSet<string> set)
        {
            ArrayList ret = new ArrayList();
            if (set != null)
            {
                foreach (string value in set)
                {
                    ret.Add(value);
                }
            }
            return ret;
        }

        public static ArrayList Encode(List<int> list)
        {
            ArrayList ret = new ArrayList();
            if(list != null)
            {
                foreach(int value in list)
                {
                    ret.Add(value);
                }
            }
            return ret;
        }

        public static ArrayList Encode(List<string> list)
        {
            ArrayList ret = new ArrayList();
            if (list != null)
            {
                foreach (string value in list)
                {
                    ret.Add(value);
                }
            }
            return ret;
        }

        /**
         * 将哈希编码对象还原为集合
         */

        public static void Decode(Hashtable table, Dictionary<int, int> dict)
        {
            if (table == null || dict == null)
                return;
            foreach (DictionaryEntry entry in table)
            {
                // Existing keys are overwritten and other entries are kept. A value that is not an
                // integer string makes int.Parse throw.
                dict[int.Parse(entry.Key.ToString())] = int.Parse(entry.Value.ToString());
            }
        }

        public static void Decode(Hashtable table, Dictionary<int, float> dict)
        {
            if (table == null || dict == null)
                return;
            foreach (DictionaryEntry entry in table)
            {
                dict[int.Parse(entry.Key.ToString())] = float.Parse(entry.Value.ToString());
            }
        }

        public static void Decode(Hashtable table, Dictionary<string, int> dict)
        {
            if (table == null || dict == null)
                return;
            foreach (DictionaryEntry entry in table)
            {
                dict[entry.Key.ToString()] = int.Parse(entry.Value.ToString());
            }
        }

        public static void Decode(ArrayList array, HashSet<int> set)
        {
            if (array == null || set == null)
                return;
            foreach(object value in array)
            {
                // Duplicates collapse into one entry in the set, whereas the List overloads below
                // append every element.
                set.Add(int.Parse(value.ToString()));
            }
        }

        public static void Decode(ArrayList array, HashSet<string> set)
        {
            if (array == null || set == null)
                return;
            foreach (object value in array)
            {
                set.Add(value.ToString());
            }
        }

        public static void Decode(ArrayList array, List<int> list)
        {
            if (array == null || list == null)
                return;
            foreach (object value in array)
            {
                // Appends after any existing items, so decoding twice into the same list
                // duplicates them.
                list.Add(int.Parse(value.ToString()));
            }
        }

        public static void Decode(ArrayList array, List<string> list)
        {
            if (array == null || list == null)
                return;
            foreach (object value in array)
            {
                list.Add(value.ToString());
            }
        }
    }
}
