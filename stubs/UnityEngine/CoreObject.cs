// Stand-in for UnityEngine's Object, Component, Behaviour and MonoBehaviour (Unity can't be had here): written from the callers in src/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        static int NextID = 0;
        readonly int _instanceID = ++NextID;
        internal bool destroyed;
        string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }

        public int GetInstanceID() { return _instanceID; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        // A destroyed object equals null and tests false, as in Unity.
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object x, Object y)
        {
            if (IsNull(x) || IsNull(y)) return IsNull(x) && IsNull(y);
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        /// <summary>
        /// Equals compares references only, so a destroyed object does not Equals null here, unlike
        /// Unity, where Equals follows the same null rule as the == operator.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return _instanceID; }
        /// <summary>
        /// This gives the bare name, unlike Unity, which adds the type in brackets after it, as
        /// "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }
        public static Object Instantiate(Object original) { return Clone(original, null); }

        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and components can be cloned here, and any other Object type throws
            // NotSupportedException, unlike Unity, which also instantiates assets such as
            // ScriptableObjects.
            if (go == null) throw new NotSupportedException("Instantiate of " + original.GetType().Name);
            var clone = go.CloneTree(parent);
            if (original is GameObject) return clone;
            return clone.GetComponent(original.GetType());
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !Host.destroyQueue.Contains(obj)) Host.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }
    }

    public partial class Component : Object
    {
        internal GameObject _gameObject;
        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

        // Copies what a clone keeps of this component: its serialized fields (public, or [SerializeField]).
        internal virtual void CopyTo(Component target, Dictionary<Object, Object> map)
        {
            foreach (var f in Serialized.Fields(GetType()))
            {
                f.SetValue(target, Serialized.Copy(f.GetValue(this), f.FieldType, map));
            }
        }
    }

    public partial class Behaviour : Component
    {
        [SerializeField] bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; Lifecycle.Refresh(_gameObject); }
        }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal bool done;
        internal AsyncOperation waitOp;
        internal Coroutine waitCo;

        // Runs until the routine yields something to wait for; false once it has ended.
        internal bool Step()
        {
            if (waitOp != null) { if (!waitOp.isDone) return true; waitOp = null; }
            if (waitCo != null) { if (!waitCo.done) return true; waitCo = null; }
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                var cur = top.Current;
                if (cur == null) return true;
                if (cur is IEnumerator e) { stack.Push(e); continue; }
                if (cur is AsyncOperation op) { if (op.isDone) continue; waitOp = op; return true; }
                if (cur is Coroutine co) { if (co.done) continue; waitCo = co; return true; }
                return true;
            }
            done = true;
            return false;
        }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledCalled, started;

        /// <summary>
        /// Nothing checks that the owner is active here, unlike Unity, which refuses to start a
        /// coroutine on an inactive GameObject and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            // As in Unity, the routine runs at once up to its first yield.
            if (co.Step()) Host.coroutines.Add(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            Host.coroutines.RemoveAll(c => ReferenceEquals(c.owner, this));
        }
    }

    // Unity calls these methods by name, whatever their access.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string method)
        {
            if (cache.TryGetValue((type, method), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == method && mi.GetParameters().Length <= 1) { m = mi; break; }
                }
            }
            cache[(type, method)] = m;
            return m;
        }

        internal static void Send(Component c, string method, object arg = null)
        {
            var m = Find(c.GetType(), method);
            if (m == null) return;
            try
            {
                // A message method that returns IEnumerator, such as an IEnumerator Start, is only
                // called here and the enumerator it returns is dropped, so its body never runs,
                // unlike Unity, which runs it as a coroutine.
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // Unity logs an exception thrown by a script and goes on with the frame.
                Debug.LogError(e.InnerException);
            }
        }
    }

    internal static class Lifecycle
    {
        // Brings every behaviour under go in line with its active state: Awake once, then
        // OnEnable/OnDisable as it turns on or off.
        internal static void Refresh(GameObject go)
        {
            if (ReferenceEquals(go, null) || go.destroyed || !go.inScene) return;
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    bool on = go.activeInHierarchy && mb.enabled;
                    if (go.activeInHierarchy && !mb.awoken) { mb.awoken = true; Messages.Send(mb, "Awake"); }
                    if (on && !mb.enabledCalled) { mb.enabledCalled = true; Messages.Send(mb, "OnEnable"); }
                    else if (!on && mb.enabledCalled) { mb.enabledCalled = false; Messages.Send(mb, "OnDisable"); }
                }
            }
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }
    }

    // Which fields a clone copies, as Unity's serializer would: public or [SerializeField] fields of
    // plain, Unity object, [Serializable] or array/list types.
    internal static class Serialized
    {
        // The serialized fields of a type and its bases (a base's private ones too), up to Component.
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) yield return f;
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            // Arrays of arrays, lists of lists and multi-dimensional arrays pass this check by
            // recursion, though Unity's serializer skips such nested collections.
            return t.IsValueType && t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
        }

        // As Unity's serializer leaves them: no null string, array, list or [Serializable] class.
        internal static void InitDefaults(Component c)
        {
            foreach (var f in Fields(c.GetType()))
            {
                if (f.GetValue(c) == null) f.SetValue(c, Default(f.FieldType));
            }
        }

        static object Default(Type type)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (typeof(Object).IsAssignableFrom(type)) return null;
            return Activator.CreateInstance(type, true);
        }

        internal static object Copy(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null) return typeof(Object).IsAssignableFrom(type) ? null : Default(type);
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (value is Array arr)
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Copy(arr.GetValue(i), arr.GetType().GetElementType(), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Copy(item, type.GetGenericArguments()[0], map));
                return copy;
            }
            if (value.GetType().IsValueType && value.GetType().Namespace == "UnityEngine") return value;
            // The copy keeps the value's own runtime type, so a derived instance in a field of
            // base type stays derived, unlike Unity's serializer, which stores a [Serializable]
            // class by the field's declared type.
            object result = value.GetType().IsValueType ? value : Activator.CreateInstance(value.GetType(), true);
            foreach (var f in Fields(value.GetType()))
            {
                f.SetValue(result, Copy(f.GetValue(value), f.FieldType, map));
            }
            return result;
        }
    }
}
