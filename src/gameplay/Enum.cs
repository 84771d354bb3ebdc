/*
 * Delegate types for animation and fly-end callbacks, zombie filtering and effect play or destroy
 * notices.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace gameplay
{
    public delegate void BFAnimCallback();
    public delegate void DropItemFlyEndCallback();
    public delegate void ZombieAnimCallback();

    /// <summary>
    /// SingleZombieFilter judges one zombie; ZombieFilter maps a whole list to a list.
    /// </summary>
    public delegate bool SingleZombieFilter(Zombie zombie);
    public delegate List<Zombie> ZombieFilter(List<Zombie> zombieList);

    public delegate void OnPlay(EffectData effectData);
    public delegate void OnDestroy(uint effectID);
}
