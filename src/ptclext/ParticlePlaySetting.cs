using System;
using System.Collections.Generic;

namespace ptclext
{
    /// <summary>
    /// The particle entries to play; Lua reads and replaces the list through its wrap.
    /// </summary>
    public class ParticlePlaySetting
    {
        [Serializable]
        public class P
        {
        }

        public List<P> Particles = new List<P>();
    }
}
