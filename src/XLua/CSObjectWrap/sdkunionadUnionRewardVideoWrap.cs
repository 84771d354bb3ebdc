/*
 * Exposes sdk.unionad.UnionRewardVideo to Lua through XLua. The constructor takes three checked
 * arguments, and there are seven instance methods. They fall into three kinds: setExtra, save and
 * play convert their arguments without type or count checks; clear, preload and loadRewardVideo
 * take none; invokeCallback picks one of three arities by argument count and type. Each callback
 * reads the instance from slot 1 and returns no Lua values. Any C# exception is raised in Lua with
 * the "c# exception:" prefix.
 */
using System;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;


namespace XLua.CSObjectWrap
{
    public class sdkunionadUnionRewardVideoWrap {
        public static void __Register(RealStatePtr L) {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(sdk.unionad.UnionRewardVideo);
			// Seven method slots and no getters or setters, matching the seven RegisterFunc calls.
			Utils.BeginObjectRegister(type, L, translator, 0, 7, 0, 0);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "setExtra", _m_setExtra);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "clear", _m_clear);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "preload", _m_preload);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "loadRewardVideo", _m_loadRewardVideo);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "save", _m_save);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "play", _m_play);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "invokeCallback", _m_invokeCallback);
			
			
			
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // The class table gets only __CreateInstance, so every Lua-side construction passes
		    // through the checks below.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L) {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Four stack slots means three user arguments: an AdNative, an ad code that may be
                // nil, and a numeric cache count, with no defaults.
                if(LuaAPI.lua_gettop(L) == 4 && translator.Assignable<ByteDance.Union.AdNative>(L, 2) && (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING) && LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 4))
                {
                    // Assignable has already confirmed that slot 2 can convert to an AdNative, so
                    // this conversion follows that check.
                    ByteDance.Union.AdNative _adNative = (ByteDance.Union.AdNative)translator.GetObject(L, 2, typeof(ByteDance.Union.AdNative));
                    string _code = LuaAPI.lua_tostring(L, 3);
                    // For UnionRewardVideo(ad, nil, 2), the top is 4, slot 3 is nil, so the code
                    // becomes null and the cache count becomes 2.
                    int _cacheCount = LuaAPI.xlua_tointeger(L, 4);
                    
                    sdk.unionad.UnionRewardVideo gen_ret = new sdk.unionad.UnionRewardVideo(_adNative, _code, _cacheCount);
                    translator.Push(L, gen_ret);
                    
                    return 1;
                }
                
            }
            catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached for any other argument count, for an AdNative slot that fails Assignable, or
            // for a non-number cache count.
            return LuaAPI.luaL_error(L, "invalid arguments to sdk.unionad.UnionRewardVideo constructor!");
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_setExtra(RealStatePtr L) {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                sdk.unionad.UnionRewardVideo gen_to_be_invoked = (sdk.unionad.UnionRewardVideo)translator.FastGetCSObj(L, 1);
            
                // setExtra reads slots 2 to 5 with no type or count checks: missing strings come
                // through as null, and a missing amount is converted by xlua_tointeger without any
                // check.
                string _rewardName = LuaAPI.lua_tostring(L, 2);
                int _rewardAmount = LuaAPI.xlua_tointeger(L, 3);
                string _userId = LuaAPI.lua_tostring(L, 4);
                string _extra = LuaAPI.lua_tostring(L, 5);
                
                // The four values go in parameter order; a call such as rv:setExtra("gold") runs
                // with the amount converted from the empty slot 3 and with userId and extra as
                // null.
                gen_to_be_invoked.setExtra( _rewardName, _rewardAmount, _userId, _extra );
            
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_clear(RealStatePtr L) {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                sdk.unionad.UnionRewardVideo gen_to_be_invoked = (sdk.unionad.UnionRewardVideo)translator.FastGetCSObj(L, 1);
            
            
                // clear, preload and loadRewardVideo share one shape: they read only the instance,
                // make one call, and return nothing.
                gen_to_be_invoked.clear(  );
            
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_preload(RealStatePtr L) {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                sdk.unionad.UnionRewardVideo gen_to_be_invoked = (sdk.unionad.UnionRewardVideo)translator.FastGetCSObj(L, 1);
            
            
                gen_to_be_invoked.preload(  );
            
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_loadRewardVideo(RealStatePtr L) {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                sdk.unionad.UnionRewardVideo gen_to_be_invoked = (sdk.unionad.UnionRewardVideo)translator.FastGetCSObj(L, 1);
            
            
                gen_to_be_invoked.loadRewardVideo(  );
            
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_save(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                sdk.unionad.UnionRewardVideo gen_to_be_invoked = (sdk.unionad.UnionRewardVideo)translator.FastGetCSObj(L, 1);
                // Slot 2 is converted without an Assignable check, so an unconvertible value is
                // not rejected before the call and the result is passed to save as given; any
                // exception that follows is reported through the catch.
                ByteDance.Union.RewardVideoAd _rewardVideoAd = (ByteDance.Union.RewardVideoAd)translator.GetObject(L, 2, typeof(ByteDance.Union.RewardVideoAd));
                
                gen_to_be_invoked.save( _rewardVideoAd );
                
                
                
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_play(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                sdk.unionad.UnionRewardVideo gen_to_be_invoked = (sdk.unionad.UnionRewardVideo)translator.FastGetCSObj(L, 1);
                // GetDelegate turns the Lua value in slot 2 into an onRewardVideoResult delegate;
                // play receives whatever this conversion yields.
                sdk.unionad.onRewardVideoResult _callback = translator.GetDelegate<sdk.unionad.onRewardVideoResult>(L, 2);
                
                gen_to_be_invoked.play( _callback );
                
                
                
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_invokeCallback(RealStatePtr L) {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                sdk.unionad.UnionRewardVideo gen_to_be_invoked = (sdk.unionad.UnionRewardVideo)translator.FastGetCSObj(L, 1);
            
                
                {
                    // The three branches check exact stack tops of 4, 3 and 2, so at most one can
                    // match. For rv:invokeCallback(1, 2, "x"), the stack is [rv, 1, 2, "x"] and
                    // this first branch runs.
                    if(LuaAPI.lua_gettop(L) == 4 && LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 2) && LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 3) && (LuaAPI.lua_isnil(L, 4) || LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TSTRING))
                    {
                        // Both codes pass LUA_TNUMBER checks before xlua_tointeger converts them
                        // to int.
                        int _errCode = LuaAPI.xlua_tointeger(L, 2);
                        int _adErrCode = LuaAPI.xlua_tointeger(L, 3);
                        // A nil fourth argument is accepted and passes a null adErrMsg; this differs
                        // from omitting it, which passes "".
                        string _adErrMsg = LuaAPI.lua_tostring(L, 4);
                        
                        gen_to_be_invoked.invokeCallback( _errCode, _adErrCode, _adErrMsg );
                        
                        return 0;
                    }
                }
                {
                    if(LuaAPI.lua_gettop(L) == 3 && LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 2) && LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 3))
                    {
                        int _errCode = LuaAPI.xlua_tointeger(L, 2);
                        int _adErrCode = LuaAPI.xlua_tointeger(L, 3);
                        
                        // When adErrMsg is omitted, an empty string is passed, not null.
                        gen_to_be_invoked.invokeCallback( _errCode, _adErrCode, "" );
                        
                        return 0;
                    }
                }
                {
                    // A single numeric argument after the instance; a non-number here, such as a
                    // string code, skips to the invalid-arguments error.
                    if(LuaAPI.lua_gettop(L) == 2 && LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 2))
                    {
                        int _errCode = LuaAPI.xlua_tointeger(L, 2);
                        
                        // With only the error code, adErrCode defaults to 0 and adErrMsg to "", so
                        // invokeCallback(5) runs as invokeCallback(5, 0, "").
                        gen_to_be_invoked.invokeCallback( _errCode, 0, "" );
                        
                        return 0;
                    }
                }
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached when the error code is missing or any numeric slot holds a non-number.
            return LuaAPI.luaL_error(L, "invalid arguments to sdk.unionad.UnionRewardVideo.invokeCallback!");
        }
        
		
		
		
		
    }
}
