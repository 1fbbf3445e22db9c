// Stand-in for UnityEngine's object model (no engine here): objects, components, the scene tree and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go)
                return (T)(Object)CloneRoot(go, null);
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>();
                CloneRoot(c.gameObject, map);
                return (T)map[c];
            }
            // This is a shallow copy, unlike Unity, which copies the object's serialized data.
            return (T)original.MemberwiseClone();
        }

        public static void DestroyImmediate(Object obj)
        {
            // Object has no overloaded equality here, so this is a plain reference check. A
            // destroyed object does not equal null here, unlike Unity, where a destroyed object
            // compares equal to null.
            if (obj == null || obj.destroyed)
                return;
            if (obj is GameObject go)
                go.DestroyTree();
            else if (obj is Component c && !(c is Transform))
                c.gameObject.RemoveComponent(c);
            obj.destroyed = true;
        }

        static GameObject CloneRoot(GameObject original, Dictionary<Object, Object> map)
        {
            map = map ?? new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            foreach (var pair in map)
                if (pair.Value is Component comp && !(comp is Transform))
                    Remap(comp, map);
            copy.inScene = true;
            Engine.roots.Add(copy);
            if (copy.activeInHierarchy)
                copy.Activate();
            return copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            // The clone keeps the source's name unchanged, unlike Unity, which appends "(Clone)"
            // to the name of an instantiated object.
            var go = new GameObject(src.name, false);
            go.activeSelf = src.activeSelf;
            var st = (RectTransform)src.transform;
            var t = (RectTransform)go.transform;
            t.localPosition = st.localPosition;
            t.localScale = st.localScale;
            t.sizeDelta = st.sizeDelta;
            t.parentT = parent;
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform)
                    continue;
                // MemberwiseClone copies every field, including private unserialized ones. Unity
                // copies only serialized fields and leaves the others at their initial values.
                var nc = (Component)c.MemberwiseClone();
                nc.ResetState(go);
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.children)
                t.children.Add(CloneTree(child.gameObject, t, map).transform);
            return go;
        }

        static void Remap(Component comp, Dictionary<Object, Object> map)
        {
            for (Type type = comp.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(comp);
                    if (v is Object o && map.TryGetValue(o, out Object n))
                        f.SetValue(comp, n);
                    else if (v is UnityEngine.Events.UnityEventBase)
                        f.SetValue(comp, Activator.CreateInstance(v.GetType()));
                }
        }
    }

    public class Component : Object
    {
        GameObject _go;
        internal bool awoken, started, on;

        public GameObject gameObject { get { return _go; } }
        public Transform transform { get { return _go.transform; } }
        public override string name { get { return _go.name; } set { _go.name = value; } }

        public T GetComponent<T>() { return _go.GetComponent<T>(); }

        internal void ResetState(GameObject go)
        {
            _go = go;
            awoken = started = on = false;
            destroyed = false;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                Engine.StopCoroutine(routine);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            activeSelf = true;
            // Every object gets a RectTransform here, unlike Unity, which gives a plain Transform
            // to objects that are not UI elements.
            var t = new RectTransform();
            t.ResetState(this);
            components.Add(t);
            if (inScene)
            {
                this.inScene = true;
                Engine.roots.Add(this);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get; internal set; }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parentT;
                return activeSelf && !destroyed && (p == null ? inScene : p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            bool was = activeInHierarchy;
            activeSelf = value;
            Changed(was);
        }

        internal void Changed(bool was)
        {
            bool now = activeInHierarchy;
            if (!was && now)
                Activate();
            else if (was && !now)
                Deactivate();
        }

        internal void Activate()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && activeInHierarchy)
                    Engine.Enable(mb);
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeInHierarchy)
                    child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb)
                    Engine.Disable(mb);
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    child.gameObject.Deactivate();
        }

        internal void DestroyTree()
        {
            if (activeInHierarchy)
                Deactivate();
            transform.Detach();
            MarkDestroyed();
        }

        void MarkDestroyed()
        {
            foreach (Transform child in transform.children)
                child.gameObject.MarkDestroyed();
            foreach (Component c in components)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                    Engine.Destroyed(mb);
                c.destroyed = true;
            }
            destroyed = true;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Engine.Disable(mb);
                if (mb.awoken)
                    Engine.Destroyed(mb);
            }
            components.Remove(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.ResetState(this);
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
                Engine.Enable(mb);
            return c;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (Component c in components)
                if (c is T t)
                    list.Add(t);
            foreach (Transform child in transform.children)
                child.gameObject.Collect(list, includeInactive);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.roots.ToArray())
            {
                GameObject found = FindActive(root, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        static GameObject FindActive(GameObject go, string name)
        {
            if (!go.activeInHierarchy)
                return null;
            // Only an exact name match counts, unlike Unity's GameObject.Find, which also accepts
            // a path such as "Parent/Child".
            if (go.name == name)
                return go;
            foreach (Transform child in go.transform.children)
            {
                GameObject found = FindActive(child.gameObject, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parentT;
        Vector3 _euler;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        public Transform parent { get { return parentT; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        /// <summary>
        /// localPosition is left unchanged, unlike Unity's SetParent, which by default adjusts
        /// local values so the world position stays the same.
        /// </summary>
        public void SetParent(Transform p)
        {
            GameObject go = gameObject;
            bool was = go.activeInHierarchy;
            Detach();
            parentT = p;
            if (p == null)
            {
                go.inScene = true;
                Engine.roots.Add(go);
            }
            else
                p.children.Add(this);
            go.Changed(was);
        }

        internal void Detach()
        {
            if (parentT != null)
                parentT.children.Remove(this);
            else
                Engine.roots.Remove(gameObject);
            parentT = null;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            // The angles are only summed into a private field that nothing reads, unlike Unity,
            // where Rotate changes the transform's rotation.
            _euler = new Vector3(_euler.x + xAngle, _euler.y + yAngle, _euler.z + zAngle);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
