/*
 * Checks through Android's Java bridge whether a package is installed, returning 1, -1 or 0, and
 * can also quit the application.
 */
using UnityEngine;

public class SystemTool {

    /// <summary>
    /// 查询应用是否已经安装
    /// </summary>
    /// <param name="package">包名</param>
    public static int CheckApp(string package) {
        // -1:未安装 0:未知 1:已安装
        int result = 0;
        try {
            // Any failure in reaching the activity or package manager leaves the result at 0,
            // meaning unknown.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (jc == null) {
                return result;
            }
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (jo == null) {
                return result;
            }
            AndroidJavaObject packageManager = jo.Call<AndroidJavaObject>("getPackageManager");
            if (packageManager == null) {
                return result;
            }
            try {
                // Android throws when the package is absent, and the inner catch maps that to -1,
                // meaning not installed.
                AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", package, 0);
                if (packageInfo != null) {
                    result = 1;
                }
                else {
                    result = -1;
                }
            }
            catch (System.Exception e) {
                Debug.LogError(e.Message);
                result = -1;
            }
        }
        catch (System.Exception e) {
            // Errors outside the package lookup keep the result at 0.
            Debug.LogError(e.Message);
        }
        return result;
    }

    /// <summary>
    /// 退出应用
    /// </summary>
    public static void ExitApp() {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
}
