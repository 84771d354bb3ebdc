/*
 * Exposes uiext.tableview.TableViewScrollPosition to Lua through a class table holding Top,
 * Middle, Bottom and __CastFrom. __CastFrom reads the first argument. A number is cast straight to
 * the enum, and a string must equal one of the three names. Both succeed by pushing one value, and
 * anything else raises a Lua error. Instances gain no registered members.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;

    public class uiexttableviewTableViewScrollPositionWrap
    {
        public static void __Register(IntPtr L)
        {
            Type type = typeof(uiext.tableview.TableViewScrollPosition);
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // 4 reflects three scroll positions plus the __CastFrom entry.
            Utils.BeginClassRegister(type, L, null, 4, 0, 0);
            Utils.RegisterObject(L, translator, -4, "Top", uiext.tableview.TableViewScrollPosition.Top);
            Utils.RegisterObject(L, translator, -4, "Middle", uiext.tableview.TableViewScrollPosition.Middle);
            Utils.RegisterObject(L, translator, -4, "Bottom", uiext.tableview.TableViewScrollPosition.Bottom);
            Utils.RegisterFunc(L, -4, "__CastFrom", new LuaDLL.lua_CSFunction(uiexttableviewTableViewScrollPositionWrap.__CastFrom));
            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// Allows native Lua to call back into this method under AOT compilation.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int __CastFrom(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes type = LuaDLL.Lua.lua_type(L, 1);
            if (type == LuaTypes.LUA_TNUMBER)
            {
                // Integers convert without validation, so 9 would become
                // (TableViewScrollPosition)9 even if no member has that value.
                translator.PushuiexttableviewTableViewScrollPosition(L, (uiext.tableview.TableViewScrollPosition) LuaDLL.Lua.xlua_tointeger(L, 1));
            }
            else if (type == LuaTypes.LUA_TSTRING)
            {
                // Top, Middle and Bottom are tried in that order, and only exact matches succeed.
                if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "Top"))
                {
                    translator.PushuiexttableviewTableViewScrollPosition(L, uiext.tableview.TableViewScrollPosition.Top);
                }
                else if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "Middle"))
                {
                    translator.PushuiexttableviewTableViewScrollPosition(L, uiext.tableview.TableViewScrollPosition.Middle);
                }
                else if (LuaDLL.Lua.xlua_is_eq_str(L, 1, "Bottom"))
                {
                    translator.PushuiexttableviewTableViewScrollPosition(L, uiext.tableview.TableViewScrollPosition.Bottom);
                }
                else
                {
                    // A string naming no position raises a Lua error instead of pushing anything.
                    return LuaDLL.Lua.luaL_error(L, "invalid string for uiext.tableview.TableViewScrollPosition!");
                }
            }
            else
            {
                // Any non-number, non-string argument ends here, with its LuaTypes value appended
                // to the message.
                return LuaDLL.Lua.luaL_error(L, "invalid lua type for uiext.tableview.TableViewScrollPosition! Expect number or string, got + " + type);
            }
            // One result, the converted scroll position, is returned to Lua.
            return 1;
        }
    }
}
