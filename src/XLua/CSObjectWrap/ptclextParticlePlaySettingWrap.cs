/*
 * Exposes ptclext.ParticlePlaySetting to Lua through XLua. __Register puts a Particles getter and
 * setter into the instance tables and __CreateInstance into the class table. Each callback then
 * reads its inputs from the Lua stack, where slot 1 holds either the instance or the class table.
 * Every callback catches C# exceptions and raises them as Lua errors prefixed with "c#
 * exception:", so a failure shows up in Lua instead of escaping into native code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;


namespace XLua.CSObjectWrap
{
    public class ptclextParticlePlaySettingWrap {
        public static void __Register(RealStatePtr L) {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(ptclext.ParticlePlaySetting);
			// The counts size the instance tables: no metamethods, no methods, one getter and one
			// setter, matching the two RegisterFunc calls below. Those calls must stay between
			// Begin and End, because they write into tables that Begin leaves on the Lua stack and
			// End consumes.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 1, 1);
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "Particles", _g_get_Particles);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Particles", _s_set_Particles);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // Installs __CreateInstance as the constructor, so calling the class from Lua reaches
		    // it with the class table in slot 1.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L) {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // A top of 1 means only the class table is present, so ParticlePlaySetting()
                // builds a default instance and any extra argument falls through to the
                // invalid-arguments error.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    ptclext.ParticlePlaySetting gen_ret = new ptclext.ParticlePlaySetting();
                    translator.Push(L, gen_ret);
                    
                    return 1;
                }
                
            }
            catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to ptclext.ParticlePlaySetting constructor!");
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Particles(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ptclext.ParticlePlaySetting gen_to_be_invoked = (ptclext.ParticlePlaySetting)translator.FastGetCSObj(L, 1);
                // Returns one value: the list object from the Particles field or property, pushed
                // with Push.
                translator.Push(L, gen_to_be_invoked.Particles);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Particles(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ptclext.ParticlePlaySetting gen_to_be_invoked = (ptclext.ParticlePlaySetting)translator.FastGetCSObj(L, 1);
                // Slot 2 is converted to the exact List type. Assigning through this setter
                // replaces the whole list reference and returns no Lua values.
                gen_to_be_invoked.Particles = (System.Collections.Generic.List<ptclext.ParticlePlaySetting.P>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<ptclext.ParticlePlaySetting.P>));
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
