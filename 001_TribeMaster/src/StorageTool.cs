/*
 * Picks a per-platform folder for saved files and writes a Texture2D there as PNG or JPG. The Dirt
 * variants encode the given texture directly. The Copy variants first copy its pixels into a
 * temporary RGB24 texture, encode that and then destroy it. Every save method returns false on a
 * null texture, a null encoding or any exception, logging the exception message.
 */
using System;
using System.IO;
using UnityEngine;

public class StorageTool {

    /// <summary>
    /// 不同平台保存路径
    /// </summary>
    /// <returns></returns>
    public static string SavePath() {
        // Only the iOS folder is created when missing; the other branches return their paths
        // without checking them.
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            var save_path = Application.persistentDataPath + "/yxzm/";
            if (!Directory.Exists(save_path)) {
                Directory.CreateDirectory(save_path);
            }
            return save_path;
        }
        else if (Application.platform == RuntimePlatform.Android) {
            return Application.persistentDataPath + "/";
        }
        else {
            // Covers the editor and every other player, writing into Application.dataPath.
            return Application.dataPath + "/";
        }
    }

    /// <summary>
    /// 保存PNG图片（畸变）
    /// </summary>
    /// <param name="path">绝对地址</param>
    /// <param name="texture">Texture</param>
    /// <returns></returns>
    public static bool SavePngDirt(string path, Texture2D texture) {
        try {
            if (null == texture) {
                return false;
            }
            byte[] data = texture.EncodeToPNG();
            if (data == null) {
                return false;
            }
            // Overwrites any existing file at the path.
            File.WriteAllBytes(path, data);
            return true;
        }
        catch (Exception ex) {
            Debug.LogError(ex.Message);
            return false;
        }
    }

    /// <summary>
    /// 保存PNG图片（副本）
    /// </summary>
    /// <param name="path">绝对地址</param>
    /// <param name="texture">Texture</param>
    /// <returns></returns>
    public static bool SavePngCopy(string path, Texture2D texture) {
        // Declared outside the try so the finally block can reach it.
        Texture2D texture2d = null;
        try {
            if (null == texture) {
                return false;
            }
            Rect rect = new Rect(0, 0, texture.width, texture.height);
            // RGB24 has no alpha channel, so transparency is dropped in the copy.
            texture2d = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            // The sizes match by construction, as SetPixels needs, while GetPixels needs the
            // source texture to be readable.
            texture2d.SetPixels(texture.GetPixels());
            texture2d.Apply();
            byte[] data = texture2d.EncodeToPNG();
            if (data == null) {
                return false;
            }
            File.WriteAllBytes(path, data);
            return true;
        }
        catch (Exception ex) {
            Debug.LogError(ex.Message);
            return false;
        }
        finally {
            // The temporary copy is destroyed on every way out, failed ones too.
            if (null != texture2d) {
                UnityEngine.Object.DestroyImmediate(texture2d);
            }
        }
    }

    /// <summary>
    /// 保存JPG图片（畸变）
    /// </summary>
    /// <param name="path">绝对地址</param>
    /// <param name="texture">Texture</param>
    /// <returns></returns>
    public static bool SaveJpgDirt(string path, Texture2D texture) {
        try {
            if (null == texture) {
                return false;
            }
            // Same flow as SavePngDirt, but with JPG encoding.
            byte[] data = texture.EncodeToJPG();
            if (data == null) {
                return false;
            }
            File.WriteAllBytes(path, data);
            return true;
        }
        catch (Exception ex) {
            Debug.LogError(ex.Message);
            return false;
        }
    }

    /// <summary>
    /// 保存JPG图片（副本）
    /// </summary>
    /// <param name="path">绝对地址</param>
    /// <param name="texture">Texture</param>
    /// <returns></returns>
    public static bool SaveJpgCopy(string path, Texture2D texture) {
        Texture2D texture2d = null;
        try {
            if (null == texture) {
                return false;
            }
            Rect rect = new Rect(0, 0, texture.width, texture.height);
            texture2d = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            texture2d.SetPixels(texture.GetPixels());
            texture2d.Apply();
            // The copy is encoded, not the source texture.
            byte[] data = texture2d.EncodeToJPG();
            if (data == null) {
                return false;
            }
            File.WriteAllBytes(path, data);
            return true;
        }
        catch (Exception ex) {
            Debug.LogError(ex.Message);
            return false;
        }
        finally {
            // Destroys the temporary copy on every exit, including early returns and exceptions.
            if (null != texture2d) {
                UnityEngine.Object.DestroyImmediate(texture2d);
            }
        }
    }
}
