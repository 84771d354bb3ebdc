/*
 * Declares a Lua-callable singleton queue whose items are Zombie objects.
 */
using UnityEngine;
using utility;
using XLua;

namespace gameplay
{
    [LuaCallCSharp(GenFlag.No)]
    public class EnemySkillHitQueue : SingletonQueue<Zombie, EnemySkillHitQueue>
    {
    }
}
