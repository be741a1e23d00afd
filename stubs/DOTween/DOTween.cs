// Stand-in for DOTween (DG.Tweening): the DOTween entry points, the Transform shortcuts and the settings/control
// extensions the game calls.
using System;
using System.Collections.Generic;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();
        static DOTweenComponent driver;

        internal static T Add<T>(T t) where T : Tween
        {
            if (driver == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            running.Add(t);
            return t;
        }

        // One frame: every running top-level tween moves on by dt; finished and killed ones are dropped.
        internal static void Step(float dt)
        {
            foreach (Tween t in running.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                t.elapsed += dt;
                t.Goto(t.elapsed);
                if (t.completed) t.active = false;
            }
            running.RemoveAll(t => !t.active || t.parent != null);
        }

        // The driver went away with the scene objects (engine reset): its tweens go too.
        internal static void Forget(DOTweenComponent c)
        {
            if (c != driver) return;
            foreach (Tween t in running) t.active = false;
            running.Clear();
            driver = null;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new Tweener(null, duration, () =>
            {
                float s = getter();
                return e => setter(s + (endValue - s) * e);
            }));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new Tweener(null, duration, () =>
            {
                int s = getter();
                return e => setter((int)Math.Round(s + (endValue - s) * e));
            }));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        static bool Running(Tween t, object targetOrId)
        {
            return t.active && t.parent == null && !t.completed && (ReferenceEquals(t.target, targetOrId) || ReferenceEquals(t.id, targetOrId));
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            return running.Exists(t => Running(t, targetOrId));
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            List<Tween> list = running.FindAll(t => Running(t, targetOrId));
            foreach (Tween t in list) t.Stop(complete);
            return list.Count;
        }

        public static void Clear(bool destroy = false)
        {
            foreach (Tween t in running) t.active = false;
            running.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool snapping)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 s = get();
                return e =>
                {
                    Vector3 v = s + (end - s) * e;
                    set(snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v);
                };
            }));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, duration, () => target.position, v => target.position = v, endValue, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float s = target.localPosition.y;
                return e =>
                {
                    Vector3 p = target.localPosition;
                    p.y = s + (endValue - s) * e;
                    if (snapping) p.y = Mathf.Round(p.y);
                    target.localPosition = p;
                };
            }));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.localScale, v => target.localScale = v, endValue, false);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        // Scale swings vibrato half-waves around its start, shrinking to nothing at the end; swings back past
        // the start are scaled by elasticity (0..1).
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 s = target.localScale;
                return e =>
                {
                    float t = Mathf.Clamp01(e);
                    float wave = Mathf.Sin(t * Mathf.PI * Mathf.Max(1, vibrato));
                    if (wave < 0f) wave *= Mathf.Clamp01(elasticity);
                    target.localScale = s + punch * (wave * (1f - t));
                };
            }));
        }

        // The local position jumps between random points (about vibrato per second, each turning back within
        // randomness degrees of the opposite direction), fading with fadeOut, and ends where it started.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 s = target.localPosition;
                int n = Mathf.Max(2, Mathf.RoundToInt(vibrato * duration));
                Vector3[] offsets = new Vector3[n + 1];
                float angle = UnityEngine.Random.Range(0f, 360f);
                for (int i = 1; i < n; ++i)
                {
                    float fade = fadeOut ? 1f - i / (float)n : 1f;
                    float rad = angle * Mathf.Deg2Rad;
                    offsets[i] = new Vector3(Mathf.Cos(rad) * strength.x, Mathf.Sin(rad) * strength.y, UnityEngine.Random.Range(-1f, 1f) * strength.z) * fade;
                    angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                }
                return e =>
                {
                    float f = Mathf.Clamp01(e) * n;
                    int i = Mathf.Min((int)f, n - 1);
                    Vector3 v = s + Vector3.Lerp(offsets[i], offsets[i + 1], f - i);
                    target.localPosition = snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
                };
            }));
        }

        // Moves the position from where it is through the waypoints, at constant speed.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3[] wps = new Vector3[path.Length + 1];
                wps[0] = target.position;
                Array.Copy(path, 0, wps, 1, path.Length);
                Path p = new Path(wps);
                return e => target.position = p.GetPoint(e);
            }));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.duration, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        // Stops the tween (completing it first when asked); a tween nested in a sequence is left to the sequence.
        public static void Kill(this Tween t, bool complete = false)
        {
            t.Stop(complete);
        }

        public static bool IsPlaying(this Tween t)
        {
            return t.Alive && !t.completed;
        }

        // A yield instruction that waits until the tween completes or is killed.
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new WaitUntil(() => !t.Alive || t.completed);
        }
    }
}
