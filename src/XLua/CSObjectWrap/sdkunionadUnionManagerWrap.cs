/*
 * Exposes sdk.unionad.UnionManager to Lua through XLua. It provides an argument-free constructor,
 * an initRewardVideo method with two accepted arities, and a read-only RewardVideo getter.
 * initRewardVideo picks an overload by the count and types of the Lua arguments. When no branch
 * matches, execution falls out of the try and raises an invalid-arguments error. C# exceptions
 * from any callback become Lua errors.
 */
using System;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;


namespace XLua.CSObjectWrap
{
    public class sdkunionadUnionManagerWrap {
        public static void __Register(RealStatePtr L) {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(sdk.unionad.UnionManager);
			// One method and one getter, with no metamethods or setters, matching the two
			// RegisterFunc calls.
			Utils.BeginObjectRegister(type, L, translator, 0, 1, 1, 0);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "initRewardVideo", _m_initRewardVideo);
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "RewardVideo", _g_get_RewardVideo);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // Registers the constructor as the class table's only entry.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L) {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The call is valid only when just the class table is present, so UnionManager()
                // works and any argument is rejected.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    sdk.unionad.UnionManager gen_ret = new sdk.unionad.UnionManager();
                    translator.Push(L, gen_ret);
                    
                    return 1;
                }
                
            }
            catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to sdk.unionad.UnionManager constructor!");
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_initRewardVideo(RealStatePtr L) {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The instance is taken before the overload checks, so a wrong slot 1 throws here
                // and is caught before any branch runs.
                sdk.unionad.UnionManager gen_to_be_invoked = (sdk.unionad.UnionManager)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    // The longer overload is tried first: ad code (string or nil) plus a numeric
                    // cache count.
                    if(LuaAPI.lua_gettop(L) == 3 && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING) && LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 3))
                    {
                        // For mgr:initRewardVideo("c", 5), the stack is [mgr, "c", 5], the top is
                        // 3, and the call becomes initRewardVideo("c", 5).
                        string _code = LuaAPI.lua_tostring(L, 2);
                        // xlua_tointeger converts the Lua number to the int parameter; only the
                        // LUA_TNUMBER check above guards it.
                        int _cacheCount = LuaAPI.xlua_tointeger(L, 3);
                        
                        gen_to_be_invoked.initRewardVideo( _code, _cacheCount );
                        
                        // Returns 0 in every matched branch, so Lua receives no values from
                        // initRewardVideo.
                        return 0;
                    }
                }
                {
                    // When the cache count is omitted it is filled in as 3, so
                    // initRewardVideo(code) behaves like initRewardVideo(code, 3).
                    if(LuaAPI.lua_gettop(L) == 2 && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING))
                    {
                        string _code = LuaAPI.lua_tostring(L, 2);
                        
                        gen_to_be_invoked.initRewardVideo( _code, 3 );
                        
                        return 0;
                    }
                }
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached for any other arity, or when slot 3 is not a number, for example a string
            // cache count.
            return LuaAPI.luaL_error(L, "invalid arguments to sdk.unionad.UnionManager.initRewardVideo!");
        }
        
        
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_RewardVideo(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                sdk.unionad.UnionManager gen_to_be_invoked = (sdk.unionad.UnionManager)translator.FastGetCSObj(L, 1);
                // Pushes the RewardVideo value as the getter's single result; the absence of a
                // setter means Lua cannot replace it.
                translator.Push(L, gen_to_be_invoked.RewardVideo);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
		
		
		
		
    }
}
