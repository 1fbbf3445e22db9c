// Stand-in for the Unity player loop: the host that runs frames (simulated or real time), messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace StandIn
{
    public static class Engine
    {
        sealed class Messages
        {
            /// <summary>
            /// Only these six messages are ever sent, unlike Unity, which also calls LateUpdate,
            /// FixedUpdate and other callbacks.
            /// </summary>
            public MethodInfo Awake, Start, Update, OnEnable, OnDisable, OnDestroy;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<UnityEngine.Coroutine> routines = new List<UnityEngine.Coroutine>();
        static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();
        static double time;
        static int frame;
        static bool inFrame, endPhase;
        internal static bool quit;

        public static event Action Frame;

        public static float TimeNow { get { return (float)time; } }

        static float FrameTime
        {
            // Each simulated frame has the same length, unlike Unity, where deltaTime follows real
            // time. With targetFrameRate 30, Step(3) adds 3 × 1/30 = 0.1 s. A rate of zero or less
            // falls back to 1/60 s per frame.
            get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); }
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                RunFrame(FrameTime);
        }

        public static void Advance(float seconds)
        {
            double end = time + seconds;
            while (time < end - 1e-6)
                RunFrame(FrameTime);
        }

        public static void RunRealtime(Func<bool> keepRunning)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            double last = 0;
            while (!quit)
            {
                double now = clock.Elapsed.TotalSeconds;
                RunFrame((float)(now - last));
                last = now;
                // Asked after each frame, so the first frame's Awake/Start have run before any input.
                if (quit || !keepRunning())
                    break;
                double wait = last + FrameTime - clock.Elapsed.TotalSeconds;
                if (wait > 0)
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
            quit = false;
            PlayerPrefs.Save();
        }

        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
                Guard(() => UnityEngine.Object.DestroyImmediate(root));
            roots.Clear();
            live.Clear();
            routines.Clear();
            Frame = null;
            time = 0;
            frame = 0;
            inFrame = endPhase = quit = false;
            Time.deltaTime = 0;
            Resources.cache.Clear();
            PlayerPrefs.Unload();
        }

        static void RunFrame(float dt)
        {
            frame++;
            time += dt;
            Time.deltaTime = dt;
            inFrame = true;
            foreach (MonoBehaviour mb in live.ToArray())
                if (!mb.started && mb.on)
                {
                    mb.started = true;
                    // Messages are invoked and their return value is dropped. A Start written as
                    // an IEnumerator therefore never runs its body here, unlike Unity, which runs
                    // such a Start as a coroutine.
                    Call(mb, Get(mb).Start);
                }
            foreach (MonoBehaviour mb in live.ToArray())
                if (mb.started && mb.on && !mb.destroyed)
                    Call(mb, Get(mb).Update);
            foreach (UnityEngine.Coroutine c in routines.ToArray())
                if (!c.done && !c.atEndOfFrame && Ready(c))
                    Resume(c);
            endPhase = true;
            foreach (UnityEngine.Coroutine c in routines.ToArray())
                if (!c.done && c.atEndOfFrame && c.readyFrame <= frame)
                    Resume(c);
            routines.RemoveAll(c => c.done);
            Frame?.Invoke();
            inFrame = endPhase = false;
        }

        static bool Ready(UnityEngine.Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds _: return time >= c.resumeTime - 1e-6;
                case UnityEngine.Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                default: return c.readyFrame <= frame;
            }
        }

        internal static UnityEngine.Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new UnityEngine.Coroutine { owner = owner };
            c.stack.Push(routine);
            routines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutine(UnityEngine.Coroutine c)
        {
            c.done = true;
            routines.Remove(c);
        }

        static void Resume(UnityEngine.Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    c.done = true;
                    break;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        foreach (UnityEngine.Coroutine waiter in routines.ToArray())
                            if (waiter.wait == c && !waiter.done)
                                Resume(waiter);
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator child)
                {
                    c.stack.Push(child);
                    continue;
                }
                c.wait = y;
                c.atEndOfFrame = y is WaitForEndOfFrame;
                c.readyFrame = c.atEndOfFrame && inFrame && !endPhase ? frame : frame + 1;
                if (y is WaitForSeconds w)
                    c.resumeTime = time + w.seconds;
                break;
            }
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                live.Add(mb);
                Call(mb, Get(mb).Awake);
                if (mb.destroyed || !mb.gameObject.activeInHierarchy)
                    return;
            }
            if (!mb.on)
            {
                mb.on = true;
                Call(mb, Get(mb).OnEnable);
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            foreach (UnityEngine.Coroutine c in routines)
                if (c.owner == mb)
                    c.done = true;
            routines.RemoveAll(c => c.done);
            if (mb.on)
            {
                mb.on = false;
                Call(mb, Get(mb).OnDisable);
            }
        }

        internal static void Destroyed(MonoBehaviour mb)
        {
            live.Remove(mb);
            Call(mb, Get(mb).OnDestroy);
        }

        static Messages Get(MonoBehaviour mb)
        {
            Type type = mb.GetType();
            if (!messages.TryGetValue(type, out Messages m))
            {
                m = new Messages();
                foreach (FieldInfo f in typeof(Messages).GetFields())
                    f.SetValue(m, Find(type, f.Name));
                messages[type] = m;
            }
            return m;
        }

        static MethodInfo Find(Type type, string name)
        {
            for (; type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo mi = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (mi != null)
                    return mi;
            }
            return null;
        }

        static void Call(MonoBehaviour mb, MethodInfo mi)
        {
            if (mi != null)
                Guard(() => mi.Invoke(mb, null));
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
    }
}
