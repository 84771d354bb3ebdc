using UnityEngine;
using XLua;


namespace unityext
{
    /// <summary>
    /// 滑动监听
    /// </summary>
    /// <param name="scrollProgress"></param>
    public delegate void ScrollListener(Vector2 scrollProgress);
}
