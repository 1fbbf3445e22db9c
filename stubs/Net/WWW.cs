// Stands for UnityEngine.WWW (only its URL escaping) and UnityEngine.WWWForm (a form posted as application/x-www-form-urlencoded).
using System.Collections.Generic;
using System.Net;

namespace UnityEngine {
    public class WWW {
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    public class WWWForm {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }
}
