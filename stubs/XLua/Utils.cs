// Stand-in for xLua's Utils registration helpers (the xLua runtime can't be had here): written from the callers in src/XLua/CSObjectWrap.
using System;
using KeraLua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua
{
    /// <summary>
    /// A wrap's __Register runs BeginObjectRegister (pushes object metatable, methods, getters,
    /// setters), RegisterFunc into them, EndObjectRegister (pops them); then BeginClassRegister
    /// (pushes class table, its metatable, static getters, static setters; the class table is at
    /// -4), RegisterObject/RegisterFunc into the class table, EndClassRegister (pops them and
    /// makes the class CS.&lt;namespace&gt;.&lt;Type&gt;).
    /// </summary>
    public static class Utils
    {
        public const int METHOD_IDX = -3;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;

        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count,
            int getter_count, int setter_count, int type_id = -1)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            translator.newObjMeta(L);
            lua.CreateTable(0, method_count);
            lua.CreateTable(0, getter_count);
            lua.CreateTable(0, setter_count);
        }

        /// <summary>The wraps here pass null for every indexer and the base type.</summary>
        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, LuaCSFunction csIndexer,
            LuaCSFunction csNewIndexer, Type base_type, LuaCSFunction arrayIndexer, LuaCSFunction arrayNewIndexer)
        {
            translator.setObjMeta(L, type);
        }

        /// <summary>creator, when given, makes the class table callable; Lua's call passes the
        /// class table as argument 1.</summary>
        public static void BeginClassRegister(Type type, IntPtr L, LuaCSFunction creator, int class_field_count,
            int static_getter_count, int static_setter_count)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            lua.CreateTable(0, class_field_count);
            lua.NewTable();
            if (creator != null)
            {
                lua.PushString("__call");
                ObjectTranslatorPool.Instance.Find(L).pushFunction(L, creator);
                lua.RawSet(-3);
            }
            lua.CreateTable(0, static_getter_count);
            lua.CreateTable(0, static_setter_count);
        }

        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            translator.pushHelper(lua, "classmeta");
            for (int i = 0; i < 4; i++)
            {
                lua.PushCopy(-5);
            }
            lua.PushString(type.FullName);
            ObjectTranslator.pcall(lua, 5, 0);
            lua.Pop(4);
        }

        public static void RegisterFunc(IntPtr L, int idx, string name, LuaCSFunction func)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            idx = lua.AbsIndex(idx);
            lua.PushString(name);
            ObjectTranslatorPool.Instance.Find(L).pushFunction(L, func);
            lua.RawSet(idx);
        }

        public static void RegisterObject(IntPtr L, ObjectTranslator translator, int idx, string name, object obj)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            idx = lua.AbsIndex(idx);
            lua.PushString(name);
            translator.PushAny(L, obj);
            lua.RawSet(idx);
        }
    }
}
