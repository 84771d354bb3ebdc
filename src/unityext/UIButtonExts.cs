/*
 * Reads and sets a button's grayed-out state through a UIGray component, adding one the first time
 * either method is used.
 */
using UnityEngine;
using UnityEngine.UI;
using uiext;

namespace unityext
{
	[XLua.LuaCallCSharp(XLua.GenFlag.No)]
	public static class UIButtonExts{
		public static bool gray(this Button button){
			// Even reading the state adds UIGray when it is missing.
			UIGray uiGray = button.GetComponent<UIGray> ();
			if (uiGray == null) {
				uiGray = button.gameObject.AddComponent<UIGray> ();
			}

			return uiGray.gray;
		}

		public static void setGray(this Button button, bool gray){
			UIGray uiGray = button.GetComponent<UIGray> ();
			if (uiGray == null) {
				uiGray = button.gameObject.AddComponent<UIGray> ();
			}

			uiGray.gray = gray;
		}

	}
}
