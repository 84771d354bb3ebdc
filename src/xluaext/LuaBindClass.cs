using System.Collections.Generic;
using core;
using UnityEngine;
using XLua;

namespace xluaext
{
    /// <summary>
    /// Binds Lua classes to this object. Each name in luaClassNames is a global class table in
    /// GameMain's LuaEnv; on Awake an instance setmetatable({}, {__index = cls}) is made and, if
    /// the class has one, cls.awake(instance, gameObject) runs.
    /// </summary>
    public class LuaBindClass : LuaClassBinder
    {
    }

    /// <summary>
    /// What LuaBindClass and LuaBindClassWithUpdate share; neither derives from the other, so
    /// GetComponent finds each only as itself.
    /// </summary>
    public abstract class LuaClassBinder : MonoBehaviour
    {
        public string[] luaClassNames;

        protected Dictionary<string, LuaTable> _instances = new Dictionary<string, LuaTable>();

        protected virtual void Awake()
        {
            LuaEnv luaEnv = GameMain.getInstance().luaEnv;
            foreach (string clsname in luaClassNames)
            {
                LuaTable cls = luaEnv.Global.Get<LuaTable>(clsname);
                if (cls == null)
                {
                    Debug.LogError("LuaBindClass: no Lua class " + clsname);
                    continue;
                }
                LuaTable meta = luaEnv.NewTable();
                meta.Set("__index", cls);
                LuaTable instance = luaEnv.NewTable();
                instance.SetMetaTable(meta);
                _instances[clsname] = instance;
                cls.Get<LuaClassActionGo>("awake")?.Invoke(instance, gameObject);
            }
        }

        /// <summary>
        /// The instance of the named class on this object, or null.
        /// </summary>
        public LuaTable getLuaClsInstance(string clsname)
        {
            LuaTable instance;
            return _instances.TryGetValue(clsname, out instance) ? instance : null;
        }
    }
}
