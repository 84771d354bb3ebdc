/*
 * Makes gameplay.DropItemState usable from Lua. __Register stores its four named states in the
 * class table for a Lua state, using that state's translator. __CastFrom looks the translator up
 * again on each call and converts either an integer or one of the state names into the enum value.
 * Instances get no methods or properties of their own.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;

    public class gameplayDropItemStateWrap
    {
        public static void __Register(IntPtr L)
        {
            Type type = typeof(gameplay.DropItemState);
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // 5 is the four states plus __CastFrom.
            Utils.BeginClassRegister(type, L, null, 5, 0, 0);
            Utils.RegisterObject(L, translator, -4, "Drop", gameplay.DropItemState.Drop);
            Utils.RegisterObject(L, translator, -4, "Stay", gameplay.DropItemState.Stay);
            Utils.RegisterObject(L, translator, -4, "Fly", gameplay.DropItemState.Fly);
            Utils.RegisterObject(L, translator, -4, "End", gameplay.DropItemState.End);
            Utils.RegisterFunc(L, -4, "__CastFrom", new LuaDLL.lua_CSFunction(gameplayDropItemStateWrap.__CastFrom));
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int __CastFrom(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // Only argument 1 is inspected, and any further arguments are ignored.
            LuaTypes type = LuaDLL.Lua.lua_type(L, 1);
            if (type == LuaTypes.LUA_TNUMBER)
            {
                // Numbers skip the name list entirely, so 2 becomes (gameplay.DropItemState)2 by a
                // plain cast.
                translator.PushgameplayDropItemState(L, (gameplay.DropItemState) LuaDLL.Lua.xlua_tointeger(L, 1));
            }
            else if (type == LuaTypes.LUA_TSTRING)
            {
                // Names are tried in declaration order (Drop, Stay, Fly, End), and only a string
                // equal to one of them succeeds.
                if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "Drop"))
                {
                    translator.PushgameplayDropItemState(L, gameplay.DropItemState.Drop);
                }
                else if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "Stay"))
                {
                    translator.PushgameplayDropItemState(L, gameplay.DropItemState.Stay);
                }
                else if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "Fly"))
                {
                    translator.PushgameplayDropItemState(L, gameplay.DropItemState.Fly);
                }
                else if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "End"))
                {
                    translator.PushgameplayDropItemState(L, gameplay.DropItemState.End);
                }
                else
                {
                    return LuaDLL.Lua.luaL_error(L, "invalid string for gameplay.DropItemState!");
                }
            }
            else
            {
                // Every Lua type other than number or string ends here, including nil, booleans,
                // tables and userdata, and the message appends the LuaTypes value.
                return LuaDLL.Lua.luaL_error(L, "invalid lua type for gameplay.DropItemState! Expect number or string, got + " + type);
            }
            // One result, the pushed DropItemState, is reported back to Lua.
            return 1;
        }
    }
}
