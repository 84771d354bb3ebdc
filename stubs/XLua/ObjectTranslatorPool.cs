// Stand-in for xLua's ObjectTranslatorPool (the xLua runtime can't be had here): written from the callers in src/.
using System;
using System.Collections.Generic;

namespace XLua
{
    /// <summary>Finds the translator of the LuaEnv that a lua_State (or a coroutine of it) belongs to.</summary>
    public class ObjectTranslatorPool
    {
        public static ObjectTranslatorPool Instance { get; } = new ObjectTranslatorPool();

        private readonly Dictionary<IntPtr, ObjectTranslator> _translators = new Dictionary<IntPtr, ObjectTranslator>();

        internal void add(IntPtr L, ObjectTranslator translator)
        {
            _translators[L] = translator;
        }

        internal void remove(IntPtr L)
        {
            _translators.Remove(L);
        }

        public ObjectTranslator Find(IntPtr L)
        {
            ObjectTranslator translator;
            if (_translators.TryGetValue(L, out translator))
            {
                return translator;
            }
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            if (lua != null && lua.MainThread != null && _translators.TryGetValue(lua.MainThread.Handle, out translator))
            {
                return translator;
            }
            return null;
        }
    }
}
