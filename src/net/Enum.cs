/*
 * Response and message callback delegates, both marked LuaCallCSharp for the Lua bridge.
 */
using System;
using XLua;

namespace net{
    [LuaCallCSharp(GenFlag.No)]
    public delegate void OnResponse(int errorCode, int responseCode, string message);

    [LuaCallCSharp(GenFlag.No)]
    public delegate void MessageHandler(UInt16 idMsg, UInt32 seq, UInt32 result, string msg);
}
