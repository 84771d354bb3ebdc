/*
 * Describes one effect to spawn: its resource path, parent, transform, lifetime and callbacks.
 * Each effect gets a sequential ID from a static counter, and a life of zero or less means it
 * loops with unlimited life.
 */
using UnityEngine;

namespace gameplay
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class EffectData
    {
        /// <summary>
        /// A single counter is shared by all instances; it starts at 0 and rises by one for each
        /// construction.
        /// </summary>
        private static uint CurID = 0;

        public uint id;
        public string effectPath;
        public Transform root;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
        /// <summary>
        /// float.MaxValue is used to mean the effect never expires.
        /// </summary>
        public float life = float.MaxValue;

        private bool _loop;

        public GameObject effectGo;

        public OnPlay onPlay;
        public OnDestroy onDestroy;

        public bool loop {
            get { return _loop; }
            // Setting loop to true forces an unlimited life, but setting it to false leaves life
            // unchanged.
            set {
                _loop = value;
                if (value) {
                    life = float.MaxValue;
                }
            }
        }

        public EffectData(
            string newEffectPath,
            Transform newRoot
        )
        {
            // With the two-argument constructor, position, rotation and scale keep their default
            // values, all zero.
            id = CurID;
            CurID++;
            effectPath = newEffectPath;
            root = newRoot;
        }

        public EffectData(
            string newEffectPath,
            Transform newRoot,
            Vector3 newPosition,
            Quaternion newRotation,
            Vector3 newScale,
            float newLife) : this(newEffectPath, newRoot) {
            position = newPosition;
            rotation = newRotation;
            scale = newScale;
            // A non-positive life switches on looping through the property, so for example a life
            // of 0 becomes float.MaxValue.
            if (newLife <= 0) {
                newLife = float.MaxValue;
                loop = true;
            }
            life = newLife;
        }
    }
}
