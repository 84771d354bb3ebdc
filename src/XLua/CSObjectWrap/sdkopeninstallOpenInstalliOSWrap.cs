/*
 * Exposes sdk.openinstall.OpenInstalliOS to Lua through XLua. It offers a constructor that takes
 * no arguments plus reqInstallData and reportRegister, both with no parameters. Registration fills
 * the instance tables with the two methods and the class table with the constructor. Every
 * callback converts a C# exception into a Lua error carrying the exception text.
 */
using System;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;


namespace XLua.CSObjectWrap
{
    public class sdkopeninstallOpenInstalliOSWrap {
        public static void __Register(RealStatePtr L) {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(sdk.openinstall.OpenInstalliOS);
			// Sizes for two methods and no metamethods, getters or setters, matching the two
			// RegisterFunc calls.
			Utils.BeginObjectRegister(type, L, translator, 0, 2, 0, 0);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "reqInstallData", _m_reqInstallData);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "reportRegister", _m_reportRegister);
			
			
			
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // The class table receives only the constructor.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L) {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only the class table is on the stack for a valid call; unlike the Android
                // helper, no class name is accepted.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    sdk.openinstall.OpenInstalliOS gen_ret = new sdk.openinstall.OpenInstalliOS();
                    translator.Push(L, gen_ret);
                    
                    return 1;
                }
                
            }
            catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached for any call that passes arguments, such as OpenInstalliOS(1).
            return LuaAPI.luaL_error(L, "invalid arguments to sdk.openinstall.OpenInstalliOS constructor!");
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_reqInstallData(RealStatePtr L) {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // A wrong or missing instance in slot 1 makes the cast or the call throw, and the
                // catch turns that into a Lua error.
                sdk.openinstall.OpenInstalliOS gen_to_be_invoked = (sdk.openinstall.OpenInstalliOS)translator.FastGetCSObj(L, 1);
            
            
                // Returns 0 Lua values; nothing from the C# call is handed back to Lua.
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
                sdk.openinstall.OpenInstalliOS gen_to_be_invoked = (sdk.openinstall.OpenInstalliOS)translator.FastGetCSObj(L, 1);
            
            
                // Only the instance is read, so any Lua arguments after it are ignored.
                gen_to_be_invoked.reportRegister(  );
            
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
