// Stand-in for Unity's player loop (not a Unity API): the host and tests step frames; messages are found by name by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Behaviour> pendingStarts = new List<Behaviour>();
        static readonly List<GameObject> built = new List<GameObject>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        internal static bool inFrame;

        // One frame of the given length: Starts, fixed steps (FixedUpdate, WaitForFixedUpdate, triggers),
        // Update, coroutines, Invokes, LateUpdate, OnGUI, screenshots, WaitForEndOfFrame, scene loads and their Starts, destroys.
        public static void Step(float seconds)
        {
            inFrame = true;
            try
            {
                objects.RemoveAll(o => o.destroyed);
                components.RemoveAll(c => c.destroyed);
                Time.Advance(seconds);
                RunStarts();
                while (Time.NextFixedStep())
                {
                    Each("FixedUpdate");
                    // Coroutines waiting on WaitForFixedUpdate resume here before the trigger
                    // check; Unity runs its physics step and trigger messages first, then resumes
                    // them.
                    Coroutine.Resume(Coroutine.Phase.Fixed);
                    Collider.CheckTriggers();
                }
                RunStarts();
                Each("Update");
                Coroutine.Resume(Coroutine.Phase.Update);
                Coroutine.RunInvokes();
                Each("LateUpdate");
                // OnGUI is sent once per frame here; Unity sends it once per GUI event, so at
                // least twice a frame for layout and repaint.
                Each("OnGUI");
                ScreenCapture.EndOfFrame();
                Coroutine.Resume(Coroutine.Phase.EndOfFrame);
                SceneManager.EndOfFrame();
                // A scene loaded at the end of this frame starts before it is seen, as in Unity.
                RunStarts();
                while (doomed.Count > 0)
                {
                    Object o = doomed[0];
                    doomed.RemoveAt(0);
                    o.Kill();
                }
            }
            finally
            {
                inFrame = false;
                Time.inFixed = false;
            }
        }

        public static void Run(float seconds, float frame)
        {
            for (double left = seconds; left > frame * 1e-3; left -= frame)
            {
                Step((float)Math.Min(frame, left));
            }
        }

        public static void SetFocus(bool focus)
        {
            foreach (Component c in components.ToArray())
            {
                if (c.enabledCalled)
                {
                    Send(c, "OnApplicationFocus", focus);
                }
            }
        }

        // The app ends, as Unity ends it: OnApplicationQuit, then every object destroyed (OnDisable, OnDestroy), PlayerPrefs saved.
        public static void Quit()
        {
            foreach (Component c in components.ToArray())
            {
                if (c.enabledCalled)
                {
                    Send(c, "OnApplicationQuit");
                }
            }
            Reset();
            PlayerPrefs.Save();
        }

        // For tests: destroys every scene object (DontDestroyOnLoad ones too); registered prefabs and scenes stay.
        public static void Reset()
        {
            inFrame = false;
            building = 0;
            built.Clear();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    go.Kill();
                }
            }
            objects.Clear();
            components.Clear();
            pendingStarts.Clear();
            doomed.Clear();
            Coroutine.Clear();
            Collider.Clear();
            SceneManager.Reset();
            Resources.Reset();
            Input.Reset();
            QualitySettings.Reset();
            Time.Reset();
        }

        static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                Behaviour[] now = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (Behaviour b in now)
                {
                    if (!b.started && b.enabledCalled)
                    {
                        b.started = true;
                        if (Send(b, "Start") is IEnumerator routine && b is MonoBehaviour m)
                        {
                            m.StartCoroutine(routine);
                        }
                    }
                }
            }
        }

        static void Each(string message)
        {
            foreach (Component c in components.ToArray())
            {
                if (c.started && c.enabledCalled)
                {
                    Send(c, message);
                }
            }
        }

        // The message method by name, private ones and base classes' too.
        internal static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        // Calls the message if the object has it; an exception is logged, as Unity logs it, and the frame goes on.
        internal static object Send(object target, string message, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), message);
            try
            {
                return m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // Scenes being built and prefabs being cloned wake their objects only once all exist.
        internal static void BeginBuild() => building++;

        internal static void EndBuild()
        {
            if (--building == 0)
            {
                GameObject[] roots = built.Select(g => g.transform.root.gameObject).Distinct().ToArray();
                built.Clear();
                foreach (GameObject root in roots)
                {
                    Wake(root);
                }
            }
        }

        internal static void Added(Component c)
        {
            if (building > 0)
            {
                built.Add(c.gameObject);
            }
            else if (c.gameObject.Live)
            {
                WakeOne(c);
            }
        }

        internal static void Changed(GameObject go, bool wasLive)
        {
            if (wasLive && !go.Live)
            {
                Deactivate(go);
            }
            else if (!wasLive && go.Live)
            {
                Wake(go);
            }
        }

        // Awake (once) and OnEnable for the newly active part of a hierarchy: object by object, parents first.
        internal static void Wake(GameObject go)
        {
            if (building > 0)
            {
                built.Add(go);
                return;
            }
            if (!go.Live)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!go.Live)
                {
                    return;
                }
                WakeOne(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        static void WakeOne(Component c)
        {
            if (!c.destroyed && !c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            Enable(c);
        }

        internal static void Enable(Component c)
        {
            if (c.awoken && !c.destroyed && !c.enabledCalled && c.IsOn && c.gameObject.Live)
            {
                c.enabledCalled = true;
                Send(c, "OnEnable");
                if (!c.started && c is Behaviour b)
                {
                    pendingStarts.Add(b);
                }
            }
        }

        internal static void Disable(Component c)
        {
            if (c.enabledCalled)
            {
                c.enabledCalled = false;
                Send(c, "OnDisable");
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour m)
                {
                    Coroutine.Stop(m);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Deactivate(child.gameObject);
            }
        }

        internal static void Doom(Object obj)
        {
            obj.Doom();
            doomed.Add(obj);
        }
    }
}
