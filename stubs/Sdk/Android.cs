// Stands for the Java side of an Android device that the bridge talks to: fake Java classes by name; anything unknown answers null.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn {
    // A fake Java object or class: methods (and static fields) answered by name.
    public class JavaFake {
        private readonly Dictionary<string, Func<object[], object>> methods = new Dictionary<string, Func<object[], object>>();

        public JavaFake On(string name, Func<object[], object> body) {
            methods[name] = body;
            return this;
        }

        public object Call(string name, object[] args) => methods.TryGetValue(name, out var body) ? body(args) : null;
    }

    public static partial class Android {
        private static readonly Dictionary<string, JavaFake> classes = new Dictionary<string, JavaFake>();
        private static readonly Dictionary<string, Func<object[], JavaFake>> constructors = new Dictionary<string, Func<object[], JavaFake>>();

        static Android() => Reset();

        // A new device: the current activity, no other app installed, and the ad SDKs of AndroidAds.cs (Admob's slots too).
        public static void Reset() {
            classes.Clear();
            constructors.Clear();
            var packageManager = new JavaFake().On("getPackageInfo", _ => null);
            var activity = new JavaFake()
                .On("getPackageManager", _ => packageManager)
                .On("getApplication", _ => new JavaFake());
            classes["com.unity3d.player.UnityPlayer"] = new JavaFake().On("currentActivity", _ => activity);
            InstallAds(activity);
        }

        internal static JavaFake Class(string name) => name != null && classes.TryGetValue(name, out var c) ? c : new JavaFake();

        internal static JavaFake New(string name, object[] args) => constructors.TryGetValue(name, out var c) ? c(args) : new JavaFake();

        // UnitySendMessage: calls the method by name on each component of the named active object.
        private static void SendMessage(string objectName, string methodName, string message) {
            GameObject go = GameObject.Find(objectName);
            if (go == null) {
                Debug.LogWarning("SendMessage: object " + objectName + " not found");
                return;
            }
            foreach (Component c in go.GetComponentsInChildren<Component>(true)) {
                if (c.gameObject != go)
                    continue;
                c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null)
                    ?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, new object[] { message }, null);
            }
        }
    }
}
