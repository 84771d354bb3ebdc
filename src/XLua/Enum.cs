/*
 * Shared types for the Lua bridge: generation and optimize flags, lazily bound member kinds, cast
 * and check delegates on an index idx, the raw object wrapper, the raw function signature and
 * template token kinds.
 */
using System;

namespace XLua
{
    public enum GenFlag
    {
        No = 0,
        [Obsolete("use GCOptimizeAttribute instead")]
        GCOptimize = 1,
    }

    public enum LazyMemberTypes
    {
        Method = 0,
        FieldGet = 1,
        FieldSet = 2,
        PropertyGet = 3,
        PropertySet = 4,
        Event = 5,
    }

    public delegate object ObjectCast(IntPtr L, int idx, object target);

    public delegate bool ObjectCheck(IntPtr L, int idx);

    /// <summary>
    /// With Flags, values combine by bitwise OR; Default is 0, with no bits set.
    /// </summary>
    [Flags]
    public enum OptimizeFlag
    {
        Default = 0,
        PackAsTable = 1,
    }

    public interface RawObject
    {
        object Target { get; }
    }
}

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);
}

namespace XLua.TemplateEngine
{
    public enum TokenType
    {
        Code = 0,
        Eval = 1,
        Text = 2,
    }
}
