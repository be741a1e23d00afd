// Stand-in for DOTween (DG.Tweening): tweens, sequences, eases and the engine that advances them.
// Tweens run on the engine stand-in's scaled time, driven by a hidden object the first tween creates.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InSine, OutQuad, OutCubic, OutBack, OutExpo, InOutExpo }

    public enum PathType { Linear }

    public enum PathMode { Full3D }

    public abstract class Tween
    {
        internal object target;
        internal object id;
        internal float delay;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart, onUpdate, onComplete;
        internal bool active = true;
        internal bool started;
        internal bool completed;
        internal Sequence parent;
        internal float elapsed;

        internal abstract void Startup();

        internal abstract void Apply(float time);

        // Places the tween at `time` seconds after it was started (its delay included).
        internal void Goto(float time)
        {
            if (!active || completed || time < delay) return;
            if (!started)
            {
                started = true;
                Startup();
                if (onStart != null) onStart();
            }
            float t = Mathf.Min(time - delay, duration);
            Apply(t);
            if (!active) return;
            if (onUpdate != null) onUpdate();
            if (time - delay >= duration)
            {
                completed = true;
                if (onComplete != null) onComplete();
            }
        }

        internal bool Alive { get { return active && (parent == null || parent.Alive); } }

        internal void Stop(bool complete)
        {
            if (!active || parent != null) return;
            if (complete) Goto(float.MaxValue);
            active = false;
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;

        // setup runs when the tween starts (after its delay): it reads the start value and returns the
        // setter taking the eased 0..1 progress.
        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
        }

        internal override void Startup()
        {
            apply = setup();
        }

        internal override void Apply(float time)
        {
            UnityEngine.Object owner = target as UnityEngine.Object;
            if (!ReferenceEquals(owner, null) && owner == null)
            {
                active = false;   // its target was destroyed
                return;
            }
            apply(EaseValue(ease, duration > 0f ? time / duration : 1f));
        }

        static float EaseValue(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                case Ease.OutQuad: return t * (2f - t);
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.OutBack: t -= 1f; return t * t * (2.70158f * t + 1.70158f) + 1f;
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f);
            }
            return t;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        // Nests t at `at` seconds into the sequence; it no longer runs on its own.
        internal void Add(float at, Tween t)
        {
            t.parent = this;
            int i = items.Count;
            while (i > 0 && items[i - 1].Key > at) --i;
            items.Insert(i, new KeyValuePair<float, Tween>(at, t));
            duration = Mathf.Max(duration, at + t.delay + t.duration);
        }

        internal override void Startup()
        {
        }

        internal override void Apply(float time)
        {
            for (int i = 0; i < items.Count; ++i) items[i].Value.Goto(time - items[i].Key);
        }
    }

    // The hidden object whose Update advances every running tween each frame.
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step(Time.deltaTime);
        }

        void OnDestroy()
        {
            DOTween.Forget(this);
        }
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    // A path through waypoints, walked at constant speed.
    public class Path
    {
        readonly Vector3[] wps;
        readonly float[] lengths;
        readonly float length;

        internal Path(Vector3[] waypoints)
        {
            wps = waypoints;
            lengths = new float[wps.Length];
            for (int i = 1; i < wps.Length; ++i)
            {
                length += Vector3.Distance(wps[i - 1], wps[i]);
                lengths[i] = length;
            }
        }

        internal Vector3 GetPoint(float perc)
        {
            if (wps.Length == 1 || length <= 0f) return wps[wps.Length - 1];
            float d = Mathf.Clamp01(perc) * length;
            int i = 1;
            while (i < wps.Length - 1 && lengths[i] < d) ++i;
            float seg = lengths[i] - lengths[i - 1];
            return seg <= 0f ? wps[i] : Vector3.Lerp(wps[i - 1], wps[i], (d - lengths[i - 1]) / seg);
        }
    }
}
