// Stand-in for xLua's LuaBase and LuaTable (the xLua runtime can't be had here): written from the callers in src/.
using System;
using KeraLua;

namespace XLua
{
    /// <summary>A registry reference into a LuaEnv; released on Dispose, or by the finalizer on
    /// the env's next call.</summary>
    public abstract class LuaBase : IDisposable
    {
        internal int luaReference;
        internal LuaEnv luaEnv;
        private bool _disposed;

        internal LuaBase(int reference, LuaEnv env)
        {
            luaReference = reference;
            luaEnv = env;
        }

        ~LuaBase()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                luaEnv.releaseRef(luaReference);
                GC.SuppressFinalize(this);
            }
        }
    }

    public class LuaTable : LuaBase
    {
        internal LuaTable(int reference, LuaEnv env) : base(reference, env)
        {
        }

        /// <summary>t[key] (metamethods apply) converted to T; a Lua function converts to a delegate T.</summary>
        public T Get<T>(string key)
        {
            KeraLua.Lua lua = luaEnv.L;
            int top = lua.GetTop();
            try
            {
                luaEnv.translator.pushHelper(lua, "get");
                lua.RawGetInteger(LuaRegistry.Index, luaReference);
                lua.PushString(key);
                ObjectTranslator.pcall(lua, 2, 1);
                return (T)luaEnv.translator.GetObject(lua.Handle, -1, typeof(T));
            }
            finally
            {
                lua.SetTop(top);
            }
        }

        public void SetMetaTable(LuaTable metaTable)
        {
            KeraLua.Lua lua = luaEnv.L;
            lua.RawGetInteger(LuaRegistry.Index, luaReference);
            lua.RawGetInteger(LuaRegistry.Index, metaTable.luaReference);
            lua.SetMetaTable(-2);
            lua.Pop(1);
        }

        /// <summary>t[key] = value (metamethods apply).</summary>
        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            KeraLua.Lua lua = luaEnv.L;
            int top = lua.GetTop();
            try
            {
                luaEnv.translator.pushHelper(lua, "set");
                lua.RawGetInteger(LuaRegistry.Index, luaReference);
                luaEnv.translator.PushAny(lua.Handle, key);
                luaEnv.translator.PushAny(lua.Handle, value);
                ObjectTranslator.pcall(lua, 3, 0);
            }
            finally
            {
                lua.SetTop(top);
            }
        }
    }
}
