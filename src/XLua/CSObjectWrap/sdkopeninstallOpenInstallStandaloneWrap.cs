/*
 * Exposes sdk.openinstall.OpenInstallStandalone to Lua through XLua. Its surface is an
 * argument-free constructor and the two methods reqInstallData and reportRegister. This matches
 * the iOS binding's surface and differs from the Android one only in the constructor. Each method
 * callback reads the instance from slot 1 and ignores further arguments. Exceptions are raised in
 * Lua with the "c# exception:" prefix.
 */
using System;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;


namespace XLua.CSObjectWrap
{
    public class sdkopeninstallOpenInstallStandaloneWrap {
        public static void __Register(RealStatePtr L) {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(sdk.openinstall.OpenInstallStandalone);
			// Two method slots and no getters or setters; the numbers match the RegisterFunc calls
			// between Begin and End.
			Utils.BeginObjectRegister(type, L, translator, 0, 2, 0, 0);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "reqInstallData", _m_reqInstallData);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "reportRegister", _m_reportRegister);
			
			
			
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // Installs __CreateInstance so that calling the class table from Lua builds an
		    // instance.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L) {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Unlike the Android helper, no class name is accepted here; any argument fails
                // the count check.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    sdk.openinstall.OpenInstallStandalone gen_ret = new sdk.openinstall.OpenInstallStandalone();
                    translator.Push(L, gen_ret);
                    
                    return 1;
                }
                
            }
            catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached when the stack holds anything besides the class table, for example
            // OpenInstallStandalone("name").
            return LuaAPI.luaL_error(L, "invalid arguments to sdk.openinstall.OpenInstallStandalone constructor!");
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_reqInstallData(RealStatePtr L) {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // If slot 1 is not an OpenInstallStandalone, for example when the method is called
                // with '.' instead of ':', the cast or the call throws, and the catch reports it.
                sdk.openinstall.OpenInstallStandalone gen_to_be_invoked = (sdk.openinstall.OpenInstallStandalone)translator.FastGetCSObj(L, 1);
            
            
                // No Lua values are returned.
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
                sdk.openinstall.OpenInstallStandalone gen_to_be_invoked = (sdk.openinstall.OpenInstallStandalone)translator.FastGetCSObj(L, 1);
            
            
                // Same pattern as reqInstallData: no arguments are read past the instance, and
                // nothing is pushed back.
                gen_to_be_invoked.reportRegister(  );
            
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
