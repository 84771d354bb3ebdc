// Stand-in for UnityEngine's AndroidJavaClass and AndroidJavaObject (Unity and the device can't be had here): written from the callers in src/.
namespace UnityEngine
{
    public class AndroidJavaObject { }

    /// <summary>The Java side is a device that isn't here: each call is only logged, and a result is T's default.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string _className;

        public AndroidJavaClass(string className)
        {
            _className = className;
            Debug.Log("AndroidJavaClass " + className);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaClass " + _className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            return default(T);
        }
    }
}

// src/ names these namespaces in using directives and calls nothing in them.
namespace UnityEngine.Android { internal static class Namespace { } }
namespace UnityEngine.Assertions { internal static class Namespace { } }
