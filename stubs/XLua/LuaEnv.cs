// Stand-in for xLua's LuaEnv and LuaException (the xLua runtime can't be had here): written from the callers in src/, on KeraLua (Lua 5.4).
using System;
using System.Collections.Concurrent;
using KeraLua;

namespace XLua
{
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }

    /// <summary>One Lua state with the standard libraries and the global CS, through which Lua
    /// reaches each wrapped type as CS.&lt;namespace&gt;.&lt;Type&gt;.</summary>
    public class LuaEnv : IDisposable
    {
        internal KeraLua.Lua L;
        internal ObjectTranslator translator;
        private readonly ConcurrentQueue<int> _refsToRelease = new ConcurrentQueue<int>();

        public LuaTable Global { get; private set; }

        public LuaEnv()
        {
            L = new KeraLua.Lua(true);
            L.Encoding = System.Text.Encoding.UTF8;
            translator = new ObjectTranslator(this);
            ObjectTranslatorPool.Instance.add(L.Handle, translator);
            translator.init(L);
            L.RawGetInteger(LuaRegistry.Index, (long)LuaRegistryIndex.Globals);
            Global = new LuaTable(L.Ref(LuaRegistry.Index), this);
        }

        /// <summary>Runs chunk (with env as its globals when given) and returns its results;
        /// a Lua function among them comes back as null. Lua errors throw LuaException.</summary>
        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            releaseRefs();
            int top = L.GetTop();
            try
            {
                if (L.LoadString(chunk, chunkName) != LuaStatus.OK)
                {
                    throw new LuaException(L.ToString(-1, false));
                }
                if (env != null)
                {
                    translator.PushAny(L.Handle, env);
                    L.SetUpValue(-2, 1);
                }
                ObjectTranslator.pcall(L, 0, -1);
                object[] results = new object[L.GetTop() - top];
                for (int i = 0; i < results.Length; i++)
                {
                    int index = top + 1 + i;
                    results[i] = L.Type(index) == LuaType.Function ? null : translator.GetObject(L.Handle, index, typeof(object));
                }
                return results;
            }
            finally
            {
                L.SetTop(top);
            }
        }

        public LuaTable NewTable()
        {
            L.NewTable();
            return new LuaTable(L.Ref(LuaRegistry.Index), this);
        }

        internal void releaseRef(int reference)
        {
            _refsToRelease.Enqueue(reference);
        }

        private void releaseRefs()
        {
            int reference;
            while (L != null && _refsToRelease.TryDequeue(out reference))
            {
                L.Unref(LuaRegistry.Index, reference);
            }
        }

        public void Dispose()
        {
            if (L == null)
            {
                return;
            }
            IntPtr handle = L.Handle;
            L.Close();
            ObjectTranslatorPool.Instance.remove(handle);
            L = null;
        }
    }
}
