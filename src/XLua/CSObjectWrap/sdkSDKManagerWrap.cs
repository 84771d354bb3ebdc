/*
 * Exposes sdk.SDKManager to Lua through XLua. Lua can construct it with no arguments, call init,
 * and read four members: Wechat, OpenInstall, WallE and UnionMgr. None of them has a setter, so
 * Lua cannot replace these members through this binding. Each callback takes the instance from
 * slot 1, does one call or read, and turns any C# exception into a Lua error.
 */
using System;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;


namespace XLua.CSObjectWrap
{
    public class sdkSDKManagerWrap {
        public static void __Register(RealStatePtr L) {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(sdk.SDKManager);
			// Sizes for no metamethods, one method and four getters with no setters, matching the
			// RegisterFunc calls between Begin and End.
			Utils.BeginObjectRegister(type, L, translator, 0, 1, 4, 0);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "init", _m_init);
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "Wechat", _g_get_Wechat);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "OpenInstall", _g_get_OpenInstall);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "WallE", _g_get_WallE);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "UnionMgr", _g_get_UnionMgr);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // The class table gets only the constructor; no static members are registered.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L) {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only the class table may be on the stack; SDKManager(x) with any argument
                // reports invalid arguments instead of ignoring x.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    sdk.SDKManager gen_ret = new sdk.SDKManager();
                    translator.Push(L, gen_ret);
                    
                    return 1;
                }
                
            }
            catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to sdk.SDKManager constructor!");
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_init(RealStatePtr L) {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // If slot 1 does not hold an SDKManager, the cast or the later member access
                // throws, and the catch reports it as a Lua error; this holds for every instance
                // callback in this class.
                sdk.SDKManager gen_to_be_invoked = (sdk.SDKManager)translator.FastGetCSObj(L, 1);
            
            
                // init takes no arguments and its result, if any, is not passed back, so the
                // callback returns 0 Lua values.
                gen_to_be_invoked.init(  );
            
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Wechat(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                sdk.SDKManager gen_to_be_invoked = (sdk.SDKManager)translator.FastGetCSObj(L, 1);
                // PushAny chooses the Lua representation from the value's runtime type. The
                // OpenInstall and WallE getters do the same, while UnionMgr below uses Push.
                translator.PushAny(L, gen_to_be_invoked.Wechat);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_OpenInstall(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                sdk.SDKManager gen_to_be_invoked = (sdk.SDKManager)translator.FastGetCSObj(L, 1);
                translator.PushAny(L, gen_to_be_invoked.OpenInstall);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_WallE(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                sdk.SDKManager gen_to_be_invoked = (sdk.SDKManager)translator.FastGetCSObj(L, 1);
                translator.PushAny(L, gen_to_be_invoked.WallE);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_UnionMgr(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                sdk.SDKManager gen_to_be_invoked = (sdk.SDKManager)translator.FastGetCSObj(L, 1);
                // Pushes the UnionMgr value as one result; a Lua caller can then use the
                // UnionManager binding's methods on it when the value is of that type.
                translator.Push(L, gen_to_be_invoked.UnionMgr);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
		
		
		
		
    }
}
