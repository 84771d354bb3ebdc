/*
 * Caches every ParticleSystem and Animation under this object, then stops or restarts them all
 * together.
 */
using UnityEngine;

namespace gameplay
{
    public class EffectControl : MonoBehaviour
    {
        private ParticleSystem[] particleSystems;
        private Animation[] animations;

        void Awake()
        {
            // These arrays are filled once in Awake, so they miss components added later and
            // children that were inactive at that moment.
            particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
            animations = gameObject.GetComponentsInChildren<Animation>();
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        public void Stop () {
            var count = particleSystems.Length;
            for (var i = 0; i < count; i++) {
                // withChildren is false because every child system is already in the array.
                particleSystems[i].Stop(false);
            }
            count = animations.Length;
            for (var i = 0; i < count; i++) {
                animations[i].Stop();
            }
        }

        public void Play () {
            var count = particleSystems.Length;
            for (var i = 0; i < count; i++) {
                ParticleSystem particle = particleSystems[i];
                // Only systems flagged playOnAwake restart, and the others stay stopped.
                if (particle.main.playOnAwake) {
                    particle.Play(false);
                }
            }   
            count = animations.Length;
            for (var i = 0; i < count; i++) {
                animations[i].Play();
            }
        }
    }

}
