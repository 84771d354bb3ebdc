/*
 * Runs a Lua update for each bound instance every frame. After the shared Awake builds the
 * instances, each update function found is paired with its instance once, and Update calls every
 * pair with Time.deltaTime.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace xluaext
{
    /// <summary>
    /// A LuaBindClass that also runs each instance's update(instance, deltaTime) every frame.
    /// </summary>
    public class LuaBindClassWithUpdate : LuaClassBinder
    {
        private List<KeyValuePair<LuaTable, LuaClassActionF>> _updates = new List<KeyValuePair<LuaTable, LuaClassActionF>>();

        protected override void Awake()
        {
            base.Awake();
            foreach (LuaTable instance in _instances.Values)
            {
                // The lookup is on the instance, so it finds an update defined on the class
                // through __index. An update added after Awake is never called.
                LuaClassActionF update = instance.Get<LuaClassActionF>("update");
                if (update != null)
                {
                    _updates.Add(new KeyValuePair<LuaTable, LuaClassActionF>(instance, update));
                }
            }
        }

        void Update()
        {
            foreach (KeyValuePair<LuaTable, LuaClassActionF> u in _updates)
            {
                u.Value(u.Key, Time.deltaTime);
            }
        }
    }
}
