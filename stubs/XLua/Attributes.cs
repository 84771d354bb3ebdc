// Stand-in for xLua's marker attributes (the xLua runtime can't be had here): written from the callers in src/.
using System;

namespace XLua
{
    /// <summary>Marks a type that Lua calls into; generation options are ignored here.</summary>
    public class LuaCallCSharpAttribute : Attribute
    {
        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
        }
    }

    /// <summary>Marks a delegate or interface that C# calls Lua through.</summary>
    public class CSharpCallLuaAttribute : Attribute
    {
    }

    /// <summary>Marks a static method handed to native Lua as a callback.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
