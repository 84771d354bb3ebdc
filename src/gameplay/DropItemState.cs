/*
 * Byte-sized enums for zombie part points and drop item states, marked LuaCallCSharp.
 */
using XLua;

namespace gameplay
{
    [LuaCallCSharp(GenFlag.No)]
    public enum ZombiePartPointType:byte
    {
        Root = 0,
        Body = 1,
        Head = 2,
    }

    [LuaCallCSharp(GenFlag.No)]
    public enum DropItemState:byte
    {
        Drop = 0,
        Stay = 1,
        Fly = 2,
        End = 3,
    }
}
