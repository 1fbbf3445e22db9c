/*
 * Captures the full screen into an RGB24 texture and saves it as screenshot.png under
 * StorageTool.SavePath(). One version works at once and returns the path; the other runs as a
 * coroutine that waits for the end of the frame and reports through a callback. Both write the
 * same file name, so each capture replaces the last one.
 */
using System.Collections;
using UnityEngine;

public class CaptureTool {

    /// <summary>
    /// 当前屏幕截屏
    /// </summary>
    /// <returns>截屏保存地址</returns>
    public static string FullScreen() {
        string save_path = string.Empty;
        try {
            Rect rect = new Rect(0, 0, Screen.width, Screen.height);
            Texture2D texture = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            // Reads whatever is in the current render target at call time, without waiting for the
            // frame to finish.
            texture.ReadPixels(rect, 0, 0);
            texture.Apply();
            save_path = StorageTool.SavePath() + "screenshot.png";
            var status = StorageTool.SavePngDirt(save_path, texture);
            // An empty string is the only failure signal callers get.
            if (status == false) {
                save_path = string.Empty;
            }
            Object.DestroyImmediate(texture);
        }
        catch (System.Exception ex) {
            Debug.LogError(ex.Message);
            save_path = string.Empty;
        }
        return save_path;
    }

    /// <summary>
    /// 当前屏幕截屏
    /// </summary>
    /// <param name="behaviour">启动截图的组件</param>
    /// <param name="handler">截图返回处理器</param>
    /// <returns>截屏保存地址</returns>
    public static void FullScreen(MonoBehaviour behaviour, ToolEvent<string> handler) {
        behaviour.StartCoroutine(FullScreen(handler));
    }

    /// <summary>
    /// 当前屏幕截屏
    /// </summary>
    /// <param name="handler">截图回调处理器</param>
    /// <returns>截屏保存地址</returns>
    private static IEnumerator FullScreen(ToolEvent<string> handler) {
        // Waits until rendering of the frame is done before reading the screen.
        yield return new WaitForEndOfFrame();
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        Texture2D texture = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        texture.ReadPixels(rect, 0, 0);
        texture.Apply();
        yield return new WaitForEndOfFrame();
        string path = StorageTool.SavePath() + "screenshot.png";
        var flag = StorageTool.SavePngDirt(path, texture);
        Object.DestroyImmediate(texture);
        if (handler != null) {
            // Receives the save result and the path, and the path is passed even when saving
            // failed.
            handler(flag, path);
        }
    }
}
