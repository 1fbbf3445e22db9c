using System.Collections;
using System.Collections.Generic;

/// <summary>
/// JSON工具集 转换器
/// </summary>
public static class MiniJsonExtensions {

    /// <summary>
    /// 键值对->JSON字符串
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static string toJson(this Hashtable obj) {
        // Encoding is left to MiniJson; the result's shape for nested or non-string values depends
        // on that encoder.
        return MiniJson.jsonEncode(obj);
    }

    /// <summary>
    /// 键值对->JSON字符串
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static string toJson(this Dictionary<string, string> obj) {
        return MiniJson.jsonEncode(obj);
    }

    /// <summary>
    /// JSON文件->数组列表
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    public static ArrayList arrayListFromJson(this string json) {
        // The "as" cast yields null when the JSON is not an array at the top level, rather than
        // throwing.
        return MiniJson.jsonDecode(json) as ArrayList;
    }

    /// <summary>
    /// JSON文件->键值对
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    public static Hashtable hashtableFromJson(this string json) {
        // Returns null when the top-level JSON is not an object, so callers must check before
        // indexing.
        return MiniJson.jsonDecode(json) as Hashtable;
    }
}
