// Stand-in for UnityEngine's GameObject (Unity can't be had here): written from the callers in src/.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroy;
        // An asset (a prefab the host registers) stays out of the scene: no lifecycle, no Find.
        internal bool isAsset;
        bool _activeSelf = true;
        Transform _transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            Attach(_transform);
            Host.objects.Add(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        /// <summary>
        /// Any tag string is accepted here, unlike Unity, which throws for a tag not defined in the
        /// Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (ReferenceEquals(_transform.parent, null) || _transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool inScene { get { return !destroyed && !_transform.root.gameObject.isAsset; } }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Lifecycle.Refresh(this);
        }

        void Attach(Component c)
        {
            c._gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(_transform is RectTransform))
            {
                // A UI object's Transform becomes a RectTransform, keeping its place in the tree.
                var rect = new RectTransform();
                Attach(rect);
                _transform.MoveTo(rect);
                components.Remove(_transform);
                _transform = rect;
                return rect;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Serialized.InitDefaults(c);
            Attach(c);
            Lifecycle.Refresh(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components) if (c is T t && !c.destroyed) result.Add(t);
            foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, result);
        }

        // Finds an active object in the scene by name, or by a "Parent/Child" path; a leading "/"
        // asks for a root object.
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in Host.objects)
            {
                if (!go.inScene || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go.transform;
                int i = parts.Length - 1;
                while (i > 0 && !ReferenceEquals(t.parent, null) && t.parent.name == parts[i - 1]) { t = t.parent; i--; }
                if (i == 0 && (!rooted || ReferenceEquals(t.parent, null))) return go;
            }
            return null;
        }

        internal GameObject CloneTree(Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var clone = CloneShape(map);
            clone.name = name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform)) c.CopyTo((Component)pair.Value, map);
            }
            if (!ReferenceEquals(parent, null)) clone.transform.SetParent(parent, false);
            Lifecycle.Refresh(clone);
            return clone;
        }

        GameObject CloneShape(Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name);
            map[this] = clone;
            clone.layer = layer;
            clone.tag = tag;
            clone._activeSelf = _activeSelf;
            foreach (var c in components)
            {
                if (c.destroyed) continue;
                if (c is Transform t)
                {
                    if (t is RectTransform) clone.AddComponent(typeof(RectTransform));
                    t.CopyTransform(clone._transform);
                    map[t] = clone._transform;
                    continue;
                }
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in _transform.children)
            {
                var cc = child.gameObject.CloneShape(map);
                cc.transform.Link(clone.transform);
            }
            return clone;
        }

        internal void MarkDestroyed()
        {
            foreach (var child in _transform.children.ToArray()) child.gameObject.MarkDestroyed();
            foreach (var c in components) c.destroyed = true;
            destroyed = true;
            Host.objects.Remove(this);
        }
    }
}
