using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace gameplay
{
    public delegate void BFAnimCallback();
    public delegate void DropItemFlyEndCallback();
    public delegate void ZombieAnimCallback();

    /// <summary>
    /// Tests a single zombie; ZombieFilter works on a whole list instead.
    /// </summary>
    public delegate bool SingleZombieFilter(Zombie zombie);
    public delegate List<Zombie> ZombieFilter(List<Zombie> zombieList);
}
