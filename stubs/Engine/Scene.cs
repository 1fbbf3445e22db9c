// Stand-in for a Unity scene file's references: fills each component's unset object fields, as the editor's wiring would.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    public static class Scene
    {
        // A GameObject or component field takes the object named as the field below its component (a component
        // one is added to it if missing), else a new child of that name. A field whose type derives from `shared`
        // takes the nearest existing instance instead: in the component's object, else under its nearest ancestor.
        public static void Fill(Type shared, params GameObject[] roots)
        {
            var done = new HashSet<MonoBehaviour>();
            for (bool more = true; more;)
            {
                more = false;
                foreach (GameObject root in roots)
                    foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
                        if (done.Add(mb))
                        {
                            more = true;
                            foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                                if (f.GetValue(mb) == null && (f.FieldType == typeof(GameObject) || f.FieldType.IsSubclassOf(typeof(Component))))
                                    f.SetValue(mb, Resolve(mb.gameObject, f.Name, f.FieldType, shared));
                        }
            }
        }

        static object Resolve(GameObject go, string name, Type type, Type shared)
        {
            if (type.IsSubclassOf(shared))
                for (Transform t = go.transform; t != null; t = t.parent)
                    foreach (Component c in t.gameObject.GetComponentsInChildren<Component>(true))
                        if (type.IsInstanceOfType(c))
                            return c;
            GameObject found = Named(go.transform, name);
            if (found == null)
            {
                found = new GameObject(name, false);
                ((RectTransform)found.transform).sizeDelta = new Vector2(600f, 80f);
                found.transform.SetParent(go.transform);
            }
            if (type == typeof(GameObject))
                return found;
            foreach (Component c in found.components)
                if (type.IsInstanceOfType(c))
                    return c;
            return found.AddComponent(type);
        }

        static GameObject Named(Transform parent, string name)
        {
            var queue = new Queue<Transform>(parent.children);
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (t.gameObject.name == name)
                    return t.gameObject;
                foreach (Transform c in t.children)
                    queue.Enqueue(c);
            }
            return null;
        }
    }
}
