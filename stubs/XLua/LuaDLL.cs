// Stand-in for xLua's LuaDLL native API (the xLua runtime can't be had here): written from the callers in src/, on KeraLua.
using System;
using KeraLua;

namespace XLua
{
    /// <summary>Lua's basic type codes, as lua_type returns them.</summary>
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }
}

namespace XLua.LuaDLL
{
    public static class Lua
    {
        public static LuaTypes lua_type(IntPtr L, int index)
        {
            return (LuaTypes)(int)KeraLua.Lua.FromIntPtr(L).Type(index);
        }

        public static int lua_gettop(IntPtr L)
        {
            return KeraLua.Lua.FromIntPtr(L).GetTop();
        }

        public static bool lua_isnil(IntPtr L, int index)
        {
            return KeraLua.Lua.FromIntPtr(L).IsNil(index);
        }

        /// <summary>The string (or number as text) at index; null for any other type.</summary>
        public static string lua_tostring(IntPtr L, int index)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            return lua.IsStringOrNumber(index) ? lua.ToString(index, false) : null;
        }

        /// <summary>The number at index as an int; a fraction is truncated toward zero.</summary>
        public static int xlua_tointeger(IntPtr L, int index)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            return lua.IsInteger(index) ? (int)lua.ToInteger(index) : (int)lua.ToNumber(index);
        }

        public static bool xlua_is_eq_str(IntPtr L, int index, string str)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            return lua.Type(index) == LuaType.String && lua.ToString(index, false) == str;
        }

        /// <summary>
        /// Raises msg as a Lua error once the calling C# function returns. A real longjmp through
        /// managed frames would crash .NET, so the error is handed to the trampoline
        /// (ObjectTranslator) that called the function, and a Lua shim raises it.
        /// </summary>
        public static int luaL_error(IntPtr L, string msg)
        {
            ObjectTranslator.pendingError = msg ?? "error";
            return 0;
        }
    }
}
