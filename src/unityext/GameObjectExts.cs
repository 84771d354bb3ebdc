/*
 * Lets Lua fetch the Lua table bound to a GameObject through whichever binding component it
 * carries, and returns null when it carries none.
 */
using UnityEngine;
using xluaext;
using XLua;

namespace unityext
{
	[XLua.LuaCallCSharp(XLua.GenFlag.No)]
	public static class GameObjectExts{
		public static LuaTable GetLuaComponent(this GameObject go, string clsname){
			// LuaBindClass is checked first, and LuaBindClassWithUpdate is tried only when it is
			// absent.
			LuaBindClass bindClass = go.GetComponent<LuaBindClass> ();
			if (bindClass != null) {
				return bindClass.getLuaClsInstance (clsname);
			} else {
				LuaBindClassWithUpdate bindClassWithUpdate = go.GetComponent<LuaBindClassWithUpdate> ();
				if (bindClassWithUpdate != null) {
					return bindClassWithUpdate.getLuaClsInstance (clsname);
				}
			}

			return null;
		}

		public static LuaTable GetLua(this GameObject go){
			LuaBindScript bindScript = go.GetComponent<LuaBindScript> ();
			if (bindScript != null) {
				return bindScript.getLua ();
			}

			return null;
		}
	}
}
