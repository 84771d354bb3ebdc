// Stand-in for Unity's player loop, Time, Application.platform, Debug, Resources, LayerMask, yield instructions
// and attributes (Unity can't be had here): written from the callers in src/. Host is the stand-in's own entry for the host program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: it runs frames and resets the scene.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        /// <summary>Every line Debug has written.</summary>
        public static readonly List<string> log = new List<string>();

        // Stand-in systems hook in here: before the scripts' Update (physics), after the
        // coroutines (animation, tweens) and at the very end of the frame (input).
        internal static event Action<float> beforeUpdate, afterUpdate, endOfFrame;
        internal static event Action reset;

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Time.frameCount++;
            beforeUpdate?.Invoke(dt);
            var behaviours = LiveBehaviours();
            foreach (var mb in behaviours)
            {
                if (!mb.started && Live(mb)) { mb.started = true; Messages.Send(mb, "Start"); }
            }
            foreach (var mb in behaviours) if (mb.started && Live(mb)) Messages.Send(mb, "Update");
            foreach (var co in coroutines.ToArray())
            {
                if (!Live(co.owner) || !co.Step()) coroutines.Remove(co);
            }
            afterUpdate?.Invoke(dt);
            foreach (var mb in LiveBehaviours()) if (mb.started) Messages.Send(mb, "LateUpdate");
            FlushDestroyed();
            endOfFrame?.Invoke(dt);
        }

        /// <summary>Runs frames of dt seconds until seconds of game time have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 30)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt);
        }

        /// <summary>Loads an empty scene, as a scene change does: everything not kept by
        /// DontDestroyOnLoad goes, and the clock and log start again.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
            {
                if (!go.destroyed && ReferenceEquals(go.transform.parent, null) && !go.dontDestroy && !go.isAsset) go.MarkDestroyed();
            }
            coroutines.RemoveAll(c => !Live(c.owner));
            destroyQueue.Clear();
            log.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            reset?.Invoke();
        }

        /// <summary>A new prefab: an object kept out of the scene (no Awake, Update or Find) for
        /// Resources.Register.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.isAsset = true;
            return go;
        }

        static bool Live(MonoBehaviour mb)
        {
            return !ReferenceEquals(mb, null) && !mb.destroyed && mb.enabled && mb.gameObject.inScene && mb.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects)
            {
                foreach (var c in go.components) if (c is MonoBehaviour mb && Live(mb)) list.Add(mb);
            }
            return list;
        }

        static void FlushDestroyed()
        {
            var queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var o in queue)
            {
                if (o.destroyed) continue;
                if (o is GameObject go)
                {
                    go.transform.Link(null);
                    go.MarkDestroyed();
                }
                else if (o is Component c && !(c is Transform))
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>Stand-in only: the host sets the device it plays; by default this machine.</summary>
        public static RuntimePlatform platform { get; set; }
    }

    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            var line = prefix + message;
            Host.log.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("[Warning] ", message); }
        public static void LogError(object message) { Write("[Error] ", message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Stand-in only: the host registers the assets that the game loads by path. A
        /// registered prefab stays out of the scene.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) go.isAsset = true;
            assets[path] = asset;
        }

        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out var a) ? a : null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var a = Load(path);
            return new ResourceRequest(a != null && type.IsInstanceOfType(a) ? a : null);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
    }

    // Loaded assets arrive on the frame after the request.
    public class ResourceRequest : AsyncOperation
    {
        readonly int _frame = Time.frameCount;
        readonly Object _asset;
        internal ResourceRequest(Object asset) { _asset = asset; }
        public override bool isDone { get { return Time.frameCount > _frame; } }
        public Object asset { get { return isDone ? _asset : null; } }
    }

    public class YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Zombie", "Enemy", "EnemySkill", "Floor" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int i = NameToLayer(n); if (i >= 0) mask |= 1 << i; }
            return mask;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
