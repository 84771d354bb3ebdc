/*
 * EnemyHurtInfo pairs a Zombie with a hit position. EnemyHurtQueue is a Lua-callable singleton
 * queue of Zombie items, which Enemy fills from its trigger.
 */
using UnityEngine;
using utility;
using XLua;

namespace gameplay
{
    [LuaCallCSharp(GenFlag.No)]
    public class EnemyHurtInfo
    {
        public Zombie zombie;
        public Vector3 hurtPos;

        public EnemyHurtInfo(Zombie newZombie, Vector3 newHurtPos)
        {
            zombie = newZombie;
            hurtPos = newHurtPos;
        }
    }

    [LuaCallCSharp(GenFlag.No)]
    public class EnemyHurtQueue : SingletonQueue<Zombie, EnemyHurtQueue>
    {
    }
}
