/*
 * Declares a singleton queue type for Vector3 values that Lua can call.
 */
using UnityEngine;

namespace gameplay
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class BFTapQueue : utility.SingletonQueue<Vector3, BFTapQueue> {}
}
