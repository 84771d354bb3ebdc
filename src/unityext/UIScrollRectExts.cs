/*
 * Forwards a ScrollRect's scroll position changes to a ScrollListener.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace unityext
{
	[XLua.LuaCallCSharp(XLua.GenFlag.No)]
	public static class UIScrollRectExts
	{
		public static void addScrollListener(this ScrollRect scrollRect, ScrollListener scrollListener){
			// Each call adds one more listener, and a null listener is still registered and simply
			// does nothing.
			scrollRect.onValueChanged.AddListener (
				(Vector2 scrollProgress) => {
					if(scrollListener != null){
						scrollListener(scrollProgress);
					}
				}
			);
		}
	}
}
