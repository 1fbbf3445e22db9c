// Stands for Unity's Android bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy); the Java side is StandIn.Android.
using System;
using System.Linq;
using System.Reflection;
using StandIn;

namespace UnityEngine {
    public class AndroidJavaObject {
        private readonly string className;
        internal readonly JavaFake obj;

        public AndroidJavaObject(string className, params object[] args) : this(className, Android.New(className, Unwrap(args))) {
        }

        internal AndroidJavaObject(string className, JavaFake obj) {
            this.className = className;
            this.obj = obj;
        }

        public void Call(string methodName, params object[] args) => obj.Call(methodName, Unwrap(args));

        public T Call<T>(string methodName, params object[] args) => Wrap<T>(obj.Call(methodName, Unwrap(args)));

        /// <summary>
        /// A static field is read by calling the class's fake under the field's name, so a field
        /// and a method with the same name cannot differ here.
        /// </summary>
        public T GetStatic<T>(string fieldName) => Wrap<T>(Android.Class(className).Call(fieldName, Array.Empty<object>()));

        public T CallStatic<T>(string methodName, params object[] args) => Wrap<T>(Android.Class(className).Call(methodName, Unwrap(args)));

        private static object[] Unwrap(object[] args) => (args ?? new object[] { null }).Select(a => a is AndroidJavaObject o ? o.obj : a).ToArray();

        internal static object Wrap(object value) => value is JavaFake f ? new AndroidJavaObject(null, f) : value;

        private static T Wrap<T>(object value) => value == null ? default : (T)Wrap(value);
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className, Android.Class(className)) {
        }
    }

    public class AndroidJavaProxy {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface) {
            this.javaInterface = javaInterface;
        }

        // Java reaches the proxy's methods (private ones too) by name.
        public virtual AndroidJavaObject Invoke(string methodName, object[] args) {
            MethodInfo method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
                ?? throw new Exception("No such proxy method: " + GetType() + "." + methodName);
            object[] values = args.Select(AndroidJavaObject.Wrap).ToArray();
            return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, values, null) as AndroidJavaObject;
        }
    }
}
