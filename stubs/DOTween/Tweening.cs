// Stand-in for DOTween (DG.Tweening) (no registry serves it): written from the callers in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear }

    public delegate void TweenCallback();

    /// <summary>A running tween: the frame loop advances it; when its time is up it sets its end
    /// state, leaves the loop and runs its OnComplete callback once.</summary>
    public class Tweener
    {
        static readonly List<Tweener> running = new List<Tweener>();
        static bool hooked;

        readonly Transform _target;
        readonly float _duration;
        readonly Action<float> _apply;  // sets the target for time 0..1; 1 is the end state
        float _elapsed;
        TweenCallback _onComplete;

        internal Tweener(Transform target, float duration, Action<float> apply)
        {
            _target = target;
            _duration = duration;
            _apply = apply;
            if (!hooked)
            {
                hooked = true;
                Host.afterUpdate += Tick;
                Host.reset += running.Clear;
            }
            running.Add(this);
        }

        // Linear is the only ease the callers use, and every tween here runs linearly.
        public Tweener SetEase(Ease ease) { return this; }

        public Tweener OnComplete(TweenCallback action) { _onComplete = action; return this; }

        static void Tick(float dt)
        {
            foreach (var t in running.ToArray()) t.Step(dt);
        }

        void Step(float dt)
        {
            // A tween whose target is gone dies quietly.
            if (_target == null) { running.Remove(this); return; }
            _elapsed += dt;
            // Summed float frame times fall a hair short of the duration: allow what Host.Run allows.
            bool end = _elapsed >= _duration - 1e-4f;
            _apply(end ? 1f : _elapsed / _duration);
            if (!end) return;
            running.Remove(this);
            if (_onComplete != null) _onComplete();
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Moves the world z of target from where it is now to endValue.</summary>
        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
        {
            float from = target.position.z;
            return new Tweener(target, duration, t => {
                var p = target.position;
                p.z = Mathf.Lerp(from, endValue, t);
                target.position = p;
            });
        }

        /// <summary>Offsets the camera's localPosition by up to strength, back at the start when done.</summary>
        public static Tweener DOShakePosition(this Camera target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            var trans = target.transform;
            var start = trans.localPosition;
            return Shake(trans, duration, strength, vibrato, fadeOut, o => trans.localPosition = start + o);
        }

        /// <summary>Turns the camera's localRotation by up to strength degrees, back at the start when done.</summary>
        public static Tweener DOShakeRotation(this Camera target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            var trans = target.transform;
            var start = trans.localRotation;
            return Shake(trans, duration, strength, vibrato, fadeOut, o => trans.localRotation = start * Quaternion.Euler(o));
        }

        // A new random offset within strength about vibrato times a second (at most once a frame),
        // shrinking towards the end if fadeOut; zero offset at the end. randomness is not used.
        static Tweener Shake(Transform trans, float duration, Vector3 strength, int vibrato, bool fadeOut, Action<Vector3> set)
        {
            int shakes = Mathf.Max(1, (int)(vibrato * duration));
            int last = -1;
            return new Tweener(trans, duration, t => {
                if (t >= 1f) { set(Vector3.zero); return; }
                int n = (int)(t * shakes);
                if (n == last) return;
                last = n;
                float amp = fadeOut ? 1f - t : 1f;
                set(amp * new Vector3(strength.x * UnityEngine.Random.Range(-1f, 1f),
                    strength.y * UnityEngine.Random.Range(-1f, 1f), strength.z * UnityEngine.Random.Range(-1f, 1f)));
            });
        }
    }
}
