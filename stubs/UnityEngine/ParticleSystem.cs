// Stand-in for UnityEngine's ParticleSystem (Unity can't be had here): written from the callers in src/.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MainModule { public bool playOnAwake; }

        // A public field, so a prefab's setting is kept by Instantiate.
        public MainModule main;

        public bool isPlaying { get; private set; }

        public void Play(bool withChildren) { Set(withChildren, true); }
        public void Stop(bool withChildren) { Set(withChildren, false); }

        void Set(bool withChildren, bool playing)
        {
            if (!withChildren) { isPlaying = playing; return; }
            foreach (var ps in gameObject.GetComponentsInChildren<ParticleSystem>(true)) ps.isPlaying = playing;
        }
    }
}
