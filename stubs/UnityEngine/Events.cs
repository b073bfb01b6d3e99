// Stand-in for UnityEngine.Events: listener lists; Instantiate copies them, re-binding listeners on copied objects to the copies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        List<Delegate> calls = new List<Delegate>();

        protected void Add(Delegate call) => calls.Add(call);

        protected void Remove(Delegate call) => calls.Remove(call);

        public void RemoveAllListeners() => calls.Clear();

        // As in Unity, a listener that throws is logged and the others still run.
        protected void Each<TCall>(Action<TCall> invoke) where TCall : Delegate
        {
            foreach (Delegate call in calls.ToArray())
            {
                try
                {
                    invoke((TCall)call);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>
        /// Every listener is copied and re-bound here, including those added with AddListener;
        /// Unity's Instantiate copies only persistent listeners, never runtime ones.
        /// </summary>
        internal UnityEventBase Clone(Dictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.calls = calls.Select(d => Rebind(d, map)).ToList();
            return copy;
        }

        // A listener on a copied object, or a lambda capturing copied objects, is bound to the copies.
        static Delegate Rebind(Delegate call, Dictionary<Object, Object> map)
        {
            object target = call.Target;
            if (target is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? Delegate.CreateDelegate(call.GetType(), copy, call.Method) : call;
            }
            if (target == null || !target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
            {
                return call;
            }
            object closure = memberwiseClone.Invoke(target, null);
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.GetValue(target) is Object captured && map.TryGetValue(captured, out Object copy))
                {
                    f.SetValue(closure, copy);
                }
            }
            return Delegate.CreateDelegate(call.GetType(), closure, call.Method);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => Each<UnityAction>(a => a());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) => Each<UnityAction<T0>>(a => a(arg0));
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        /// <summary>
        /// There is no RemoveListener here, unlike Unity's UnityEvent&lt;T0, T1&gt;, which has one.
        /// </summary>
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void Invoke(T0 arg0, T1 arg1) => Each<UnityAction<T0, T1>>(a => a(arg0, arg1));
    }
}
