using core;
using UnityEngine;
using XLua;

namespace xluaext
{
    /// <summary>
    /// Runs luaScript on Awake in its own environment table, which reads globals through to
    /// GameMain's LuaEnv and holds each injection as a variable.
    /// </summary>
    public class LuaBindScript : MonoBehaviour
    {
        public string luaScript;
        public Injection[] injections;

        private LuaTable _scriptEnv;

        void Awake()
        {
            LuaEnv luaEnv = GameMain.getInstance().luaEnv;
            _scriptEnv = luaEnv.NewTable();
            LuaTable meta = luaEnv.NewTable();
            meta.Set("__index", luaEnv.Global);
            _scriptEnv.SetMetaTable(meta);
            foreach (Injection injection in injections)
            {
                _scriptEnv.Set(injection.variable, injection.value);
            }
            luaEnv.DoString(luaScript, name, _scriptEnv);
        }

        public LuaTable getLua()
        {
            return _scriptEnv;
        }
    }
}
