// Stand-in for Unity's Object: identity, destroyed-equals-null, Destroy, Instantiate (a hierarchy copy with references remapped) and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        static readonly Dictionary<int, Object> byId = new Dictionary<int, Object>();
        readonly int id;
        string m_Name = "";
        internal bool destroyed, doomed;

        public Object()
        {
            id = ++lastId;
            byId[id] = this;
        }

        public virtual string name
        {
            get => m_Name;
            set => m_Name = value;
        }

        public int GetInstanceID() => id;

        internal static Object FindObjectFromInstanceID(int id) => byId.TryGetValue(id, out Object o) ? o : null;

        public override string ToString() => this == null ? "null" : name + " (" + GetType().FullName + ")";

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object o) => ReferenceEquals(this, o);

        public override int GetHashCode() => id;

        // Destroys at once: OnDisable/OnDestroy for GameObjects and components (overridden there).
        internal virtual void Kill()
        {
            destroyed = true;
            byId.Remove(id);
        }

        // Marks for destruction at the end of the frame; Find* no longer sees it.
        internal virtual void Doom() => doomed = true;

        // Unity defers destruction to the end of the frame; outside a frame (host, tests) it happens at once.
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (EngineLoop.inFrame)
            {
                EngineLoop.Doom(obj);
            }
            else
            {
                obj.Kill();
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj != null)
            {
                obj.Kill();
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // A component passed here is ignored, unlike Unity, which also keeps the hierarchy of
            // that component's GameObject across scene loads.
            if (target is GameObject go && go != null)
            {
                go.transform.root.gameObject.sceneRef = SceneManager.dontDestroy;
            }
        }

        public static T FindObjectOfType<T>() where T : Object => (T)Found(typeof(T)).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Found(typeof(T)).Cast<T>().ToArray();

        static IEnumerable<Object> Found(Type type) => EngineLoop.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed && !c.doomed && !c.gameObject.doomed && c.gameObject.Live);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

        // A GameObject (its hierarchy) or a Material, the two things the callers copy.
        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is Material material)
            {
                return new Material(material) { name = material.name + "(Clone)" };
            }
            // A Component passed as the original fails this cast with an InvalidCastException,
            // unlike Unity, which copies the component's whole GameObject hierarchy and returns
            // the matching component of the copy.
            GameObject source = (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            EngineLoop.BeginBuild();
            try
            {
                GameObject root = Copy(source, null, map);
                EngineLoop.Wake(root); // while building: woken at EndBuild
                root.name = source.name + "(Clone)";
                if (position.HasValue)
                {
                    root.transform.SetPositionAndRotation(position.Value, rotation.Value);
                }
                else
                {
                    root.transform.SetPositionAndRotation(source.transform.position, source.transform.rotation);
                }
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component c && !(c is Transform))
                    {
                        CopyFields(c, pair.Value, map);
                        if (c is Behaviour b)
                        {
                            ((Behaviour)pair.Value).enabled = b.enabled;
                        }
                    }
                }
                return root;
            }
            finally
            {
                EngineLoop.EndBuild();
            }
        }

        // New objects and component instances first (constructors run); fields are copied once all exist.
        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.layer = source.layer;
            go.SetActive(source.activeSelf);
            Transform from = source.transform, to = go.transform;
            to.SetParent(parent, false);
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = go.AddRaw(c.GetType());
            }
            foreach (Transform child in from.children)
            {
                Copy(child.gameObject, to, map);
            }
            return go;
        }

        // Unity's serializer leaves no serialized field of a script null: "" strings, empty arrays, new lists,
        // events and [Serializable] objects, to a depth of 10.
        internal static void FillDefaults(object o, int depth = 0)
        {
            foreach (System.Reflection.FieldInfo f in SerializedFields.Of(o.GetType()))
            {
                Type t = f.FieldType;
                if (depth >= 10 || t.IsValueType || typeof(Object).IsAssignableFrom(t) || SerializedFields.IsDeclaredInStandIn(f.DeclaringType))
                {
                    continue;
                }
                object v = f.GetValue(o);
                if (v == null)
                {
                    f.SetValue(o, v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t, true));
                }
                if (!(v is string || v is IList || v is UnityEventBase))
                {
                    FillDefaults(v, depth + 1);
                }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (System.Reflection.FieldInfo f in SerializedFields.Of(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        // Deep copy of serialized data; references to objects inside the copied hierarchy point at the copies.
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null:
                case string _:
                    return v;
                case Object o:
                    return map.TryGetValue(o, out Object n) ? n : o;
                case UnityEventBase e:
                    return e.Clone(map);
                case Array a:
                    Array array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(CopyValue(a.GetValue(i), map), i);
                    }
                    return array;
                case IList list when v.GetType().IsGenericType:
                    IList copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list)
                    {
                        copy.Add(CopyValue(item, map));
                    }
                    return copy;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is Delegate || !t.IsDefined(typeof(SerializableAttribute), false) || (t.Namespace ?? "").StartsWith("System"))
            {
                return v;
            }
            object clone = Activator.CreateInstance(t, true);
            CopyFields(v, clone, map);
            return clone;
        }
    }
}
