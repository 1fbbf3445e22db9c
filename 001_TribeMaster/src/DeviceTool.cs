/*
 * Exposes Unity's device unique identifier through a static string helper.
 */
using UnityEngine;

public class DeviceTool {

    /// <summary>
    /// 设备唯一码
    /// </summary>
    /// <returns></returns>
    public static string UniqueCode() {
        return SystemInfo.deviceUniqueIdentifier;
    }
}
