/*
 * Exposes sdk.openinstall.OpenInstallAndroid to Lua through XLua, with a one-argument constructor
 * and two instance methods, reqInstallData and reportRegister. Both methods take no arguments and
 * return nothing to Lua. The constructor is the only callback here that checks argument types, and
 * every callback turns a C# exception into a Lua error.
 */
using System;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;


namespace XLua.CSObjectWrap
{
    public class sdkopeninstallOpenInstallAndroidWrap {
        public static void __Register(RealStatePtr L) {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(sdk.openinstall.OpenInstallAndroid);
			// Sizes for no metamethods, two methods and no getters or setters, matching the two
			// RegisterFunc calls.
			Utils.BeginObjectRegister(type, L, translator, 0, 2, 0, 0);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "reqInstallData", _m_reqInstallData);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "reportRegister", _m_reportRegister);
			
			
			
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // Only the constructor goes into the class table, so Lua gets no static members of
		    // this type.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L) {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Exactly one user argument, a string or nil; nil reaches the constructor as a
                // null class name.
                if(LuaAPI.lua_gettop(L) == 2 && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING))
                {
                    // For OpenInstallAndroid("x"), the stack is [class table, "x"], so the top is
                    // 2 and "x" is the class name passed on.
                    string _fullyQualifiedClass = LuaAPI.lua_tostring(L, 2);
                    
                    sdk.openinstall.OpenInstallAndroid gen_ret = new sdk.openinstall.OpenInstallAndroid(_fullyQualifiedClass);
                    translator.Push(L, gen_ret);
                    
                    return 1;
                }
                
            }
            catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached when there is no argument, more than one, or a non-string such as a number.
            return LuaAPI.luaL_error(L, "invalid arguments to sdk.openinstall.OpenInstallAndroid constructor!");
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_reqInstallData(RealStatePtr L) {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Extra Lua arguments after the instance are ignored, because nothing past slot 1
                // is read; reportRegister below behaves the same way.
                sdk.openinstall.OpenInstallAndroid gen_to_be_invoked = (sdk.openinstall.OpenInstallAndroid)translator.FastGetCSObj(L, 1);
            
            
                // Returns 0 Lua values, so any result of reqInstallData stays on the C# side.
                gen_to_be_invoked.reqInstallData(  );
            
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        
        
        
        
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_reportRegister(RealStatePtr L) {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                sdk.openinstall.OpenInstallAndroid gen_to_be_invoked = (sdk.openinstall.OpenInstallAndroid)translator.FastGetCSObj(L, 1);
            
            
                gen_to_be_invoked.reportRegister(  );
            
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
