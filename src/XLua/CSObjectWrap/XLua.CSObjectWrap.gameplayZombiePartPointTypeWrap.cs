/*
 * Registers gameplay.ZombiePartPointType with Lua as a class table holding Root, Body, Head and a
 * __CastFrom converter. The converter accepts a number, which is cast directly, or one of those
 * three names. Any other input raises a Lua error. No per-instance members are registered.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;

    public class gameplayZombiePartPointTypeWrap
    {
        public static void __Register(IntPtr L)
        {
            Type type = typeof(gameplay.ZombiePartPointType);
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // 4 counts the three points plus __CastFrom.
            Utils.BeginClassRegister(type, L, null, 4, 0, 0);
            Utils.RegisterObject(L, translator, -4, "Root", gameplay.ZombiePartPointType.Root);
            Utils.RegisterObject(L, translator, -4, "Body", gameplay.ZombiePartPointType.Body);
            Utils.RegisterObject(L, translator, -4, "Head", gameplay.ZombiePartPointType.Head);
            // __CastFrom is stored beside the constants under the same index, so Lua finds it in
            // the same table.
            Utils.RegisterFunc(L, -4, "__CastFrom", new LuaDLL.lua_CSFunction(gameplayZombiePartPointTypeWrap.__CastFrom));
            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// Required so native Lua can invoke this static method in AOT builds.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int __CastFrom(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The result depends only on the type of the first argument.
            LuaTypes type = LuaDLL.Lua.lua_type(L, 1);
            if (type == LuaTypes.LUA_TNUMBER)
            {
                // A number becomes the enum by cast with no check, so a value outside Root, Body
                // and Head is accepted as is.
                translator.PushgameplayZombiePartPointType(L, (gameplay.ZombiePartPointType) LuaDLL.Lua.xlua_tointeger(L, 1));
            }
            else if (type == LuaTypes.LUA_TSTRING)
            {
                if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "Root"))
                {
                    translator.PushgameplayZombiePartPointType(L, gameplay.ZombiePartPointType.Root);
                }
                else if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "Body"))
                {
                    translator.PushgameplayZombiePartPointType(L, gameplay.ZombiePartPointType.Body);
                }
                else if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "Head"))
                {
                    translator.PushgameplayZombiePartPointType(L, gameplay.ZombiePartPointType.Head);
                }
                else
                {
                    // Unknown names fail with a Lua error rather than falling back to a default
                    // point.
                    return LuaDLL.Lua.luaL_error(L, "invalid string for gameplay.ZombiePartPointType!");
                }
            }
            else
            {
                return LuaDLL.Lua.luaL_error(L, "invalid lua type for gameplay.ZombiePartPointType! Expect number or string, got + " + type);
            }
            // A single converted value sits on the stack.
            return 1;
        }
    }
}
