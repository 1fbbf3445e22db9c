public class PlatformTool {

    /// <summary>
    /// 平台：编辑器
    /// </summary>
    public static bool IsEditor {
        get {
            bool val = false;
#if UNITY_EDITOR
            val = true;
#endif
            return val;
        }
    }

    /// <summary>
    /// 平台：安卓 or 编辑
    /// </summary>
    public static bool IsAndroid {
        get {
            bool val = false;
#if UNITY_ANDROID
            val = true;
#endif
#if UNITY_EDITOR
            val = true;
#endif
            return val;
        }
    }

    /// <summary>
    /// 平台：安卓
    /// </summary>
    public static bool IsAndroidNoE {
        get {
            bool val = false;
#if UNITY_ANDROID
            val = true;
#endif
            return val;
        }
    }

    /// <summary>
    /// 平台：苹果 or 编辑
    /// </summary>
    public static bool IsIOS {
        get {
            bool val = false;
#if UNITY_IOS
            val = true;
#endif
#if UNITY_EDITOR
            val = true;
#endif
            return val;
        }
    }

    /// <summary>
    /// 平台：苹果
    /// </summary>
    public static bool IsIOSNoE {
        get {
            bool val = false;
#if UNITY_IOS
            val = true;
#endif
            return val;
        }
    }

    /// <summary>
    /// 平台：PC or 编辑
    /// </summary>
    public static bool IsPC {
        get {
            bool val = false;
#if UNITY_STANDALONE_OSX
            val = true;
#endif
#if UNITY_STANDALONE_WIN
            val = true;
#endif
#if UNITY_EDITOR
            val = true;
#endif
            return val;
        }
    }

    /// <summary>
    /// 平台：PC
    /// </summary>
    public static bool IsPCNoE {
        get {
            bool val = false;
#if UNITY_STANDALONE_OSX
            val = true;
#endif
#if UNITY_STANDALONE_WIN
            val = true;
#endif
            return val;
        }
    }

}
