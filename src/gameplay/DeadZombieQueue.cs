/*
 * Adds a zombie to the singleton queue only while its isLife flag is true, clearing the flag
 * first, so repeated adds enqueue it only once.
 */
using UnityEngine;

namespace gameplay
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class DeadZombieQueue : utility.SingletonQueue<Zombie, DeadZombieQueue>
    {
        public override void Add(Zombie zombie)
        {
            if (!zombie.isLife) {
                return;
            }

            zombie.isLife = false;

            base.Add(zombie);
        }
    }

}
