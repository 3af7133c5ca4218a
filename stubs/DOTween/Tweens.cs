// Small working replacement for DOTween (DG.Tweening): move, rotate and scale tweens on transforms,
// run once a frame by the stand-in engine after the scripts, with delay, ease, loops and callbacks.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutQuad, InBack, OutBounce }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        internal object target;
        internal float duration, delay, position;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool started;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete;
        internal Action begin;
        internal Action<float> apply;
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener vector(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            Vector3 start = Vector3.zero;
            return TweenManager.add(new Tweener
            {
                target = target,
                duration = duration,
                begin = () => start = get(),
                apply = k => set(Vector3.LerpUnclamped(start, end, k))
            });
        }

        // Moves one axis; the other axes keep whatever they hold on each update.
        static Tweener axis(Transform target, float duration, bool local, int index, float end)
        {
            float start = 0;
            return TweenManager.add(new Tweener
            {
                target = target,
                duration = duration,
                begin = () => start = (local ? target.localPosition : target.position)[index],
                apply = k =>
                {
                    Vector3 p = local ? target.localPosition : target.position;
                    p[index] = start + (end - start) * k;
                    if (local) target.localPosition = p;
                    else target.position = p;
                }
            });
        }

        // Fast turns each Euler axis the short way from the read-back angle; FastBeyond360 goes
        // end minus start as given.
        static Tweener rotate(Transform target, float duration, bool local, Vector3 end, RotateMode mode)
        {
            Vector3 start = Vector3.zero, change = Vector3.zero;
            return TweenManager.add(new Tweener
            {
                target = target,
                duration = duration,
                begin = () =>
                {
                    start = local ? target.localEulerAngles : target.eulerAngles;
                    change = end - start;
                    for (int i = 0; mode == RotateMode.Fast && i < 3; i++)
                    {
                        while (change[i] > 180) change[i] -= 360;
                        while (change[i] < -180) change[i] += 360;
                    }
                },
                apply = k =>
                {
                    Quaternion q = Quaternion.Euler(start + change * k);
                    if (local) target.localRotation = q;
                    else target.rotation = q;
                }
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return vector(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return vector(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return vector(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) { return axis(target, duration, false, 1, endValue); }
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) { return axis(target, duration, true, 0, endValue); }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) { return axis(target, duration, true, 1, endValue); }
        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration) { return axis(target, duration, true, 2, endValue); }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return rotate(target, duration, false, endValue, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return rotate(target, duration, true, endValue, mode);
        }

        // Kills the tweens of this component's transform (a DOTweenAnimation's run on it).
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target.transform, complete);
        }
    }

    public static class DOTween
    {
        // Kills the target's tweens; with complete, each first jumps to its end and calls back.
        public static int Kill(object target, bool complete = false)
        {
            return TweenManager.kill(target, complete);
        }
    }
}

namespace DG.Tweening.Core
{
    static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Host.afterScripts += update;
            Host.onReset += tweens.Clear;
        }

        internal static Tweener add(Tweener t)
        {
            tweens.Add(t);
            return t;
        }

        static void call(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static bool dead(Tween t)
        {
            UnityEngine.Object o = t.target as UnityEngine.Object;
            return !(o is null) && !o;
        }

        static float eased(Tween t, float k)
        {
            switch (t.ease)
            {
                case Ease.Linear:
                    return k;
                case Ease.InBack:
                    return k * k * (2.70158f * k - 1.70158f);
                case Ease.OutBounce:
                    if (k < 1 / 2.75f) return 7.5625f * k * k;
                    if (k < 2 / 2.75f) { k -= 1.5f / 2.75f; return 7.5625f * k * k + 0.75f; }
                    if (k < 2.5f / 2.75f) { k -= 2.25f / 2.75f; return 7.5625f * k * k + 0.9375f; }
                    k -= 2.625f / 2.75f;
                    return 7.5625f * k * k + 0.984375f;
                default:
                    return -k * (k - 2);
            }
        }

        static void applyAt(Tween t, float k)
        {
            if (t.loopType == LoopType.Yoyo && t.completedLoops % 2 == 1) k = 1 - k;
            t.apply(eased(t, k));
        }

        static void begin(Tween t)
        {
            t.started = true;
            t.begin();
            call(t.onStart);
        }

        static void update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!tweens.Contains(t)) continue;
                if (dead(t))
                {
                    tweens.Remove(t);
                    continue;
                }
                t.position += Time.deltaTime;
                if (t.position < t.delay - 1e-5f) continue;
                if (!t.started) begin(t);
                float time = t.position - t.delay;
                bool done = false;
                while (time >= t.duration - 1e-5f && !done)
                {
                    applyAt(t, 1);
                    t.completedLoops++;
                    time -= t.duration;
                    t.position -= t.duration;
                    call(t.onStepComplete);
                    done = t.loops >= 0 && t.completedLoops >= Math.Max(t.loops, 1);
                    if (t.duration <= 0) break;
                }
                if (done)
                {
                    tweens.Remove(t);
                    call(t.onComplete);
                    continue;
                }
                if (t.duration > 0 && time > 0) applyAt(t, time / t.duration);
                call(t.onUpdate);
            }
        }

        internal static int kill(object target, bool complete)
        {
            List<Tween> list = tweens.FindAll(t => Equals(t.target, target));
            foreach (Tween t in list)
            {
                tweens.Remove(t);
                if (!complete || t.loops < 0) continue;
                if (!t.started) begin(t);
                t.completedLoops = Math.Max(t.loops, 1) - 1;
                applyAt(t, 1);
                call(t.onComplete);
            }
            return list.Count;
        }
    }
}

namespace DG.Tweening
{
    // The editor-made tween component; the scene's own tween on its transform stands for its
    // animation here.
    public class DOTweenAnimation : MonoBehaviour { }
}
