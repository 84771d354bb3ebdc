/*
 * Delegate shapes that Lua functions convert to through CSharpCallLua: GameObject and float
 * callbacks, plus variants that take a LuaTable first.
 */
using UnityEngine;
using XLua;

namespace xluaext
{
    [CSharpCallLua]
    public delegate void ActionGO(GameObject go);

    [CSharpCallLua]
    public delegate void LuaClassActionGo(LuaTable t, GameObject go);

    [CSharpCallLua]
    public delegate void LuaClassActionF(LuaTable t,float deltaTime);

    [CSharpCallLua]
    public delegate void ActionF(float f);
}
