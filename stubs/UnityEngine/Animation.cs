// Stand-in for UnityEngine's Animation, AnimationClip and AnimationEvent (Unity can't be had here): written from the callers in src/.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public string functionName;
        public float time;
        public int intParameter;
    }

    // A clip is an asset: its events are shared by every Animation that plays it.
    public class AnimationClip : Object
    {
        public float length;
        readonly List<AnimationEvent> _events = new List<AnimationEvent>();

        // Copies of the clip's events: a change reaches the clip only when the array is set back.
        public AnimationEvent[] events
        {
            get { return _events.Select(Copy).ToArray(); }
            set { _events.Clear(); _events.AddRange(value.Select(Copy)); }
        }
        public void AddEvent(AnimationEvent evt) { _events.Add(Copy(evt)); }

        static AnimationEvent Copy(AnimationEvent e)
        {
            return new AnimationEvent { functionName = e.functionName, time = e.time, intParameter = e.intParameter };
        }
    }

    // Plays one clip at a time, without looping; the frame loop advances it after the scripts'
    // Update and fires the clip's events as their time is passed.
    public class Animation : Behaviour
    {
        static readonly List<Animation> playing = new List<Animation>();

        static Animation()
        {
            Host.afterUpdate += dt => { foreach (var a in playing.ToArray()) a.Advance(dt); };
            Host.reset += () => playing.RemoveAll(a => !a);
        }

        // The default clip, played by Play().
        public AnimationClip clip;
        [SerializeField] List<string> _names = new List<string>();
        [SerializeField] List<AnimationClip> _clips = new List<AnimationClip>();

        AnimationClip _current;
        string _currentName;
        float _time;
        bool _fresh;
        int _generation;

        /// <summary>Stand-in only: the host gives the animation its clips (the first becomes the default).</summary>
        public void AddClip(AnimationClip newClip, string newName)
        {
            int i = _names.IndexOf(newName);
            if (i >= 0) _clips[i] = newClip;
            else { _names.Add(newName); _clips.Add(newClip); }
            if (clip == null) clip = newClip;
        }

        public AnimationClip GetClip(string name)
        {
            int i = _names.IndexOf(name);
            return i >= 0 ? _clips[i] : null;
        }

        public bool Play()
        {
            if (clip == null) return false;
            int i = _clips.IndexOf(clip);
            return Start(clip, i >= 0 ? _names[i] : clip.name);
        }

        public bool Play(string animation)
        {
            var c = GetClip(animation);
            return c != null && Start(c, animation);
        }

        public void Stop()
        {
            _current = null;
            _currentName = null;
            _generation++;
            playing.Remove(this);
        }

        public bool IsPlaying(string name) { return _current != null && _currentName == name; }

        // Starts the clip from its beginning.
        bool Start(AnimationClip c, string name)
        {
            Stop();
            _current = c;
            _currentName = name;
            _time = 0;
            _fresh = true;
            playing.Add(this);
            return true;
        }

        void Advance(float dt)
        {
            if (destroyed || gameObject.destroyed) { playing.Remove(this); return; }
            if (!enabled || !gameObject.inScene || !gameObject.activeInHierarchy || _current == null) return;
            float from = _time;
            bool fresh = _fresh;
            _time += dt;
            _fresh = false;
            int generation = _generation;
            foreach (var e in _current.events.OrderBy(e => e.time))
            {
                if (e.time > _time) break;
                if (e.time < from || e.time == from && !fresh) continue;
                Fire(e);
                // An event that started another clip (or stopped this one) ends this one's turn.
                if (generation != _generation) return;
            }
            if (_time >= _current.length) Stop();
        }

        // Calls the method named by the event on every component of this object.
        void Fire(AnimationEvent e)
        {
            foreach (var c in gameObject.components.ToArray())
            {
                if (c.destroyed) continue;
                var m = Messages.Find(c.GetType(), e.functionName);
                if (m == null) continue;
                var ps = m.GetParameters();
                object arg = null;
                if (ps.Length == 1 && ps[0].ParameterType == typeof(int)) arg = e.intParameter;
                else if (ps.Length == 1 && ps[0].ParameterType == typeof(AnimationEvent)) arg = e;
                Messages.Send(c, e.functionName, arg);
            }
        }
    }
}
