// Stand-in for UnityEngine.UI's Text, Image, Button and ScrollRect, UnityEngine.Events' UnityEvent and
// UnityEngine's Sprite (Unity can't be had here): written from the callers in src/.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Sprite : Object { }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> _listeners = new List<Action<T0>>();
        public void AddListener(Action<T0> call) { _listeners.Add(call); }
        public void Invoke(T0 arg) { foreach (var l in _listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour { }

    public class ScrollRect : MonoBehaviour
    {
        public class ScrollRectEvent : Events.UnityEvent<Vector2> { }

        public RectTransform content;
        public RectTransform viewport;
        public bool vertical = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
    }
}
