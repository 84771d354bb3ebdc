/*
 * Binds uiext.tableview.TableViewDirection for Lua. __Register places Vertical, Horizontal and
 * __CastFrom in the enum's class table. __CastFrom converts a number by plain cast, or an exact
 * name, into the enum. Anything else raises a Lua error.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;

    public class uiexttableviewTableViewDirectionWrap
    {
        public static void __Register(IntPtr L)
        {
            Type type = typeof(uiext.tableview.TableViewDirection);
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // The 3 covers two directions plus __CastFrom; change it together with the entries.
            Utils.BeginClassRegister(type, L, null, 3, 0, 0);
            Utils.RegisterObject(L, translator, -4, "Vertical", uiext.tableview.TableViewDirection.Vertical);
            Utils.RegisterObject(L, translator, -4, "Horizontal", uiext.tableview.TableViewDirection.Horizontal);
            Utils.RegisterFunc(L, -4, "__CastFrom", new LuaDLL.lua_CSFunction(uiexttableviewTableViewDirectionWrap.__CastFrom));
            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// Lets the native Lua runtime call this method in ahead-of-time builds.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int __CastFrom(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // Only the Lua type of argument 1 decides which branch runs.
            LuaTypes type = LuaDLL.Lua.lua_type(L, 1);
            if (type == LuaTypes.LUA_TNUMBER)
            {
                // A number passes through unchecked, so values other than the two named directions
                // are not rejected here.
                translator.PushuiexttableviewTableViewDirection(L, (uiext.tableview.TableViewDirection) LuaDLL.Lua.xlua_tointeger(L, 1));
            }
            else if (type == LuaTypes.LUA_TSTRING)
            {
                if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "Vertical"))
                {
                    translator.PushuiexttableviewTableViewDirection(L, uiext.tableview.TableViewDirection.Vertical);
                }
                else if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "Horizontal"))
                {
                    translator.PushuiexttableviewTableViewDirection(L, uiext.tableview.TableViewDirection.Horizontal);
                }
                else
                {
                    // An unmatched string raises an error; no default direction is chosen.
                    return LuaDLL.Lua.luaL_error(L, "invalid string for uiext.tableview.TableViewDirection!");
                }
            }
            else
            {
                return LuaDLL.Lua.luaL_error(L, "invalid lua type for uiext.tableview.TableViewDirection! Expect number or string, got + " + type);
            }
            // One converted value is left for the caller.
            return 1;
        }
    }
}
