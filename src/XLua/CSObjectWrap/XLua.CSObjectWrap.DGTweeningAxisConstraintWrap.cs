/*
 * Exposes the DOTween AxisConstraint enum to Lua. __Register fills a class table with the five
 * named values and a __CastFrom function. __CastFrom turns a Lua number or member name into an
 * AxisConstraint and pushes it through the state's translator. No instance members are registered,
 * so an AxisConstraint value in Lua gains nothing extra from this class.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;

    public class DGTweeningAxisConstraintWrap
    {
        public static void __Register(IntPtr L)
        {
            Type type = typeof(DG.Tweening.AxisConstraint);
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The zero counts and null callbacks register no methods, getters or setters for
            // AxisConstraint instances.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // The 6 matches the five constants plus __CastFrom, so keep it in step when entries
            // are added or removed.
            Utils.BeginClassRegister(type, L, null, 6, 0, 0);
            // Each entry targets stack index -4, which is relative to the top, so pushing anything
            // between these calls would send later entries to a different slot.
            Utils.RegisterObject(L, translator, -4, "None", DG.Tweening.AxisConstraint.None);
            Utils.RegisterObject(L, translator, -4, "X", DG.Tweening.AxisConstraint.X);
            Utils.RegisterObject(L, translator, -4, "Y", DG.Tweening.AxisConstraint.Y);
            Utils.RegisterObject(L, translator, -4, "Z", DG.Tweening.AxisConstraint.Z);
            Utils.RegisterObject(L, translator, -4, "W", DG.Tweening.AxisConstraint.W);
            Utils.RegisterFunc(L, -4, "__CastFrom", new LuaDLL.lua_CSFunction(DGTweeningAxisConstraintWrap.__CastFrom));
            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// The attribute marks the method as a native callback, which ahead-of-time compiled builds
        /// need before Lua can call it.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int __CastFrom(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes type = LuaDLL.Lua.lua_type(L, 1);
            if (type == LuaTypes.LUA_TNUMBER)
            {
                // The integer is cast without a range check, so a number that matches no named
                // member still yields an AxisConstraint holding that number.
                translator.PushDGTweeningAxisConstraint(L, (DG.Tweening.AxisConstraint) LuaDLL.Lua.xlua_tointeger(L, 1));
            }
            else if (type == LuaTypes.LUA_TSTRING)
            {
                if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "None"))
                {
                    translator.PushDGTweeningAxisConstraint(L, DG.Tweening.AxisConstraint.None);
                }
                else if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "X"))
                {
                    translator.PushDGTweeningAxisConstraint(L, DG.Tweening.AxisConstraint.X);
                }
                else if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "Y"))
                {
                    translator.PushDGTweeningAxisConstraint(L, DG.Tweening.AxisConstraint.Y);
                }
                else if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "Z"))
                {
                    translator.PushDGTweeningAxisConstraint(L, DG.Tweening.AxisConstraint.Z);
                }
                else if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "W"))
                {
                    translator.PushDGTweeningAxisConstraint(L, DG.Tweening.AxisConstraint.W);
                }
                else
                {
                    // Any other string raises a Lua error instead of pushing a value.
                    return LuaDLL.Lua.luaL_error(L, "invalid string for DG.Tweening.AxisConstraint!");
                }
            }
            else
            {
                return LuaDLL.Lua.luaL_error(L, "invalid lua type for DG.Tweening.AxisConstraint! Expect number or string, got + " + type);
            }
            // Exactly one value, the converted AxisConstraint, was pushed as the result.
            return 1;
        }
    }
}
