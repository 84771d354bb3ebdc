/*
 * Publishes uiext.tableview.TableViewAdornmentType to Lua with its two members, Header and Footer,
 * and a __CastFrom function. __CastFrom maps a Lua integer by direct cast, or a matching name, to
 * the enum and pushes it with the translator found for the calling state. Registration defines
 * nothing on instances.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;

    public class uiexttableviewTableViewAdornmentTypeWrap
    {
        public static void __Register(IntPtr L)
        {
            Type type = typeof(uiext.tableview.TableViewAdornmentType);
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // 3 is Header and Footer plus the converter function.
            Utils.BeginClassRegister(type, L, null, 3, 0, 0);
            Utils.RegisterObject(L, translator, -4, "Header", uiext.tableview.TableViewAdornmentType.Header);
            Utils.RegisterObject(L, translator, -4, "Footer", uiext.tableview.TableViewAdornmentType.Footer);
            Utils.RegisterFunc(L, -4, "__CastFrom", new LuaDLL.lua_CSFunction(uiexttableviewTableViewAdornmentTypeWrap.__CastFrom));
            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// Marks a callback that native Lua code invokes, which AOT platforms need declared.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int __CastFrom(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes type = LuaDLL.Lua.lua_type(L, 1);
            if (type == LuaTypes.LUA_TNUMBER)
            {
                // Any integer is accepted, because the cast does not limit the value to Header or
                // Footer.
                translator.PushuiexttableviewTableViewAdornmentType(L, (uiext.tableview.TableViewAdornmentType) LuaDLL.Lua.xlua_tointeger(L, 1));
            }
            else if (type == LuaTypes.LUA_TSTRING)
            {
                // Strings are compared against Header first, then Footer.
                if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "Header"))
                {
                    translator.PushuiexttableviewTableViewAdornmentType(L, uiext.tableview.TableViewAdornmentType.Header);
                }
                else if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "Footer"))
                {
                    translator.PushuiexttableviewTableViewAdornmentType(L, uiext.tableview.TableViewAdornmentType.Footer);
                }
                else
                {
                    return LuaDLL.Lua.luaL_error(L, "invalid string for uiext.tableview.TableViewAdornmentType!");
                }
            }
            else
            {
                // Types other than number and string, nil included, stop here with the LuaTypes
                // name in the message.
                return LuaDLL.Lua.luaL_error(L, "invalid lua type for uiext.tableview.TableViewAdornmentType! Expect number or string, got + " + type);
            }
            // Returns the count of pushed results, which is one.
            return 1;
        }
    }
}
