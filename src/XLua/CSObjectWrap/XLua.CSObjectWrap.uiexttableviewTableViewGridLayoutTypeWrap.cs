/*
 * Registers uiext.tableview.TableViewGridLayoutType with Lua. LeftAlign, Center and RightAlign are
 * stored as constants in the class table, next to a __CastFrom function. __CastFrom accepts an
 * integer, which is cast as is, or one of the three names. It pushes the result through the
 * calling state's translator. The object side gets no methods, getters or setters.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;

    public class uiexttableviewTableViewGridLayoutTypeWrap
    {
        public static void __Register(IntPtr L)
        {
            Type type = typeof(uiext.tableview.TableViewGridLayoutType);
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // 4 equals three layout values plus __CastFrom, and must change with them.
            Utils.BeginClassRegister(type, L, null, 4, 0, 0);
            // The index -4 is counted from the stack top, so these calls must follow
            // BeginClassRegister with nothing pushed in between.
            Utils.RegisterObject(L, translator, -4, "LeftAlign", uiext.tableview.TableViewGridLayoutType.LeftAlign);
            Utils.RegisterObject(L, translator, -4, "Center", uiext.tableview.TableViewGridLayoutType.Center);
            Utils.RegisterObject(L, translator, -4, "RightAlign", uiext.tableview.TableViewGridLayoutType.RightAlign);
            Utils.RegisterFunc(L, -4, "__CastFrom", new LuaDLL.lua_CSFunction(uiexttableviewTableViewGridLayoutTypeWrap.__CastFrom));
            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// The attribute declares this as a native-callable Lua function, which AOT compilation
        /// requires.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int __CastFrom(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The translator is fetched per call because it is tied to the Lua state passed in.
            LuaTypes type = LuaDLL.Lua.lua_type(L, 1);
            if (type == LuaTypes.LUA_TNUMBER)
            {
                // A number matching no member still converts, since C# enum casts keep
                // out-of-range values.
                translator.PushuiexttableviewTableViewGridLayoutType(L, (uiext.tableview.TableViewGridLayoutType) LuaDLL.Lua.xlua_tointeger(L, 1));
            }
            else if (type == LuaTypes.LUA_TSTRING)
            {
                // Names are checked in order, LeftAlign, Center, RightAlign, and the first exact
                // match is pushed.
                if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "LeftAlign"))
                {
                    translator.PushuiexttableviewTableViewGridLayoutType(L, uiext.tableview.TableViewGridLayoutType.LeftAlign);
                }
                else if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "Center"))
                {
                    translator.PushuiexttableviewTableViewGridLayoutType(L, uiext.tableview.TableViewGridLayoutType.Center);
                }
                else if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "RightAlign"))
                {
                    translator.PushuiexttableviewTableViewGridLayoutType(L, uiext.tableview.TableViewGridLayoutType.RightAlign);
                }
                else
                {
                    return LuaDLL.Lua.luaL_error(L, "invalid string for uiext.tableview.TableViewGridLayoutType!");
                }
            }
            else
            {
                // A table, boolean, nil or userdata argument lands here and is reported by its
                // LuaTypes name.
                return LuaDLL.Lua.luaL_error(L, "invalid lua type for uiext.tableview.TableViewGridLayoutType! Expect number or string, got + " + type);
            }
            return 1;
        }
    }
}
