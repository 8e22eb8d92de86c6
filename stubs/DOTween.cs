// Stand-in for DOTween (DG.Tweening) with its UI and audio modules: real tweens advanced by the engine
// stand-in's frame (Engine.LateHooks) on scaled or unscaled time, with delay, eases, loops, relative and
// speed-based values, callbacks, kill by target, and punch/shake tweens that end on their start value.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>Unset (the value of an unassigned field) plays as the default ease, OutQuad.</summary>
    public enum Ease { Unset, Linear, InOutSine, InQuad, OutQuad, OutQuart, OutExpo, OutElastic, InBack, InBounce, OutBounce, InOutBounce, OutFlash, InOutFlash }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast }

    // Every tweened value (float, Vector2, Vector3, Color, euler angles) travels as four floats.
    internal struct Vec4
    {
        public float x, y, z, w;
        public Vec4(float x, float y = 0f, float z = 0f, float w = 0f) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Vec4 Of(Vector3 v) { return new Vec4(v.x, v.y, v.z); }
        public static Vec4 Of(Color c) { return new Vec4(c.r, c.g, c.b, c.a); }
        public Vector3 V3 { get { return new Vector3(x, y, z); } }
        public Color C { get { return new Color(x, y, z, w); } }
        public float Length { get { return MathF.Sqrt(x * x + y * y + z * z + w * w); } }
        public static Vec4 operator +(Vec4 a, Vec4 b) { return new Vec4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w); }
        public static Vec4 operator -(Vec4 a, Vec4 b) { return new Vec4(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w); }
        public static Vec4 operator *(Vec4 a, float f) { return new Vec4(a.x * f, a.y * f, a.z * f, a.w * f); }

        public static Vec4 From(object o)
        {
            switch (o)
            {
                case Vector3 v: return Of(v);
                case Vector2 v: return new Vec4(v.x, v.y);
                case Color c: return Of(c);
                default: return new Vec4(Convert.ToSingle(o));
            }
        }
    }

    /// <summary>Timing shared by every tween: delay, duration, loops and callbacks.</summary>
    public abstract class Tween
    {
        internal object m_Target;
        internal bool m_Active = true, m_Started, m_Unscaled, m_Relative, m_SpeedBased;
        internal float m_Duration, m_Delay, m_Amplitude = float.NaN, m_Period = float.NaN;
        internal Ease m_Ease = Ease.OutQuad;
        internal int m_Loops = 1, m_LoopsDone;
        internal LoopType m_LoopType;
        internal double m_Elapsed, m_Waited;
        internal TweenCallback m_OnComplete, m_OnStepComplete;

        internal abstract void OnBegin();
        internal abstract void Apply(int loop, float t);

        bool TargetDestroyed { get { return m_Target is Object o && o == null; } }

        internal void Update(float scaled, float unscaled)
        {
            if (TargetDestroyed)
            {
                m_Active = false;
                return;
            }
            double dt = m_Unscaled ? unscaled : scaled;
            if (!m_Started)
            {
                m_Waited += dt;
                if (m_Waited < m_Delay - 1e-6) return;
                dt = Math.Max(0.0, m_Waited - m_Delay);
                m_Started = true;
                OnBegin();
            }
            m_Elapsed += dt;
            while (m_Active && m_Elapsed >= m_Duration - 1e-6)
            {
                m_Elapsed = Math.Max(0.0, m_Elapsed - m_Duration);
                bool last = m_Loops > 0 && m_LoopsDone + 1 >= m_Loops;
                Apply(m_LoopsDone, 1f);
                if (last) m_Active = false;
                else m_LoopsDone++;
                Call(m_OnStepComplete);
                if (last) Call(m_OnComplete);
                if (last || m_Duration <= 0f) return;
            }
            if (m_Active) Apply(m_LoopsDone, (float)(m_Elapsed / m_Duration));
        }

        /// <summary>Kill; with complete, first jumps to the end (of the current loop when infinite) and calls OnComplete.</summary>
        internal void Stop(bool complete)
        {
            if (!m_Active) return;
            m_Active = false;
            if (!complete || TargetDestroyed) return;
            if (!m_Started)
            {
                m_Started = true;
                OnBegin();
            }
            Apply(m_Loops > 0 ? m_Loops - 1 : m_LoopsDone, 1f);
            Call(m_OnComplete);
        }

        static void Call(TweenCallback callback)
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }
    }

    /// <summary>A tween of one value between a start (read when it starts) and an end, or a punch/shake around the start.</summary>
    public sealed class Tweener : Tween
    {
        readonly Func<Vec4> _get;
        readonly Action<Vec4> _set;
        Vec4 _start, _end, _change;
        bool _startGiven;
        internal bool m_Snap, m_ShortestRotation;
        internal Func<float, Vec4> m_Offset;

        internal Tweener(object target, Func<Vec4> get, Action<Vec4> set, Vec4 end, float duration)
        {
            m_Target = target;
            _get = get;
            _set = set;
            _end = end;
            m_Duration = duration;
            DOTween.s_Tweens.Add(this);
        }

        internal override void OnBegin()
        {
            if (!_startGiven) _start = _get();
            if (m_Offset != null) return;
            if (m_Relative) _end = _start + _end;
            else if (m_ShortestRotation)
                _end = _start + new Vec4(Turn(_end.x - _start.x), Turn(_end.y - _start.y), Turn(_end.z - _start.z));
            _change = _end - _start;
            if (m_SpeedBased) m_Duration = m_Duration > 0f ? _change.Length / m_Duration : 0f;
        }

        static float Turn(float degrees)
        {
            degrees %= 360f;
            return degrees > 180f ? degrees - 360f : degrees < -180f ? degrees + 360f : degrees;
        }

        internal override void Apply(int loop, float t)
        {
            bool back = m_LoopType == LoopType.Yoyo && loop % 2 == 1;
            float f = Eases.Evaluate(m_Ease, back ? 1f - t : t, m_Amplitude, m_Period);
            Vec4 v = _start;
            if (m_Offset != null)
            {
                if (f != 0f && f != 1f) v += m_Offset(f);
            }
            else
            {
                if (f == 1f) v = _end;
                else if (f != 0f) v += _change * f;
                if (m_LoopType == LoopType.Incremental) v += _change * loop;
            }
            if (m_Snap) v = new Vec4(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z), MathF.Round(v.w));
            _set(v);
        }

        /// <summary>Replaces the start value (and the duration when given); a started tween rewinds to it.</summary>
        public Tweener ChangeStartValue(object newStartValue, float newDuration = -1f)
        {
            _start = Vec4.From(newStartValue);
            _startGiven = true;
            if (newDuration > 0f) m_Duration = newDuration;
            if (m_Started)
            {
                _change = _end - _start;
                m_Elapsed = 0;
                m_LoopsDone = 0;
                Apply(0, 0f);
            }
            return this;
        }
    }

    internal static class Eases
    {
        // t is the loop's progress 0..1; amplitude and period are NaN when SetEase gave none.
        internal static float Evaluate(Ease e, float t, float amplitude, float period)
        {
            if (e == Ease.OutFlash || e == Ease.InOutFlash) return Flash(e, t, amplitude);
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return (1f - MathF.Cos(MathF.PI * t)) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.OutQuart: return 1f - MathF.Pow(1f - t, 4f);
                case Ease.OutExpo: return 1f - MathF.Pow(2f, -10f * t);
                case Ease.InBack:
                    float s = float.IsNaN(amplitude) ? 1.70158f : amplitude;
                    return t * t * ((s + 1f) * t - s);
                case Ease.OutElastic:
                    float p = float.IsNaN(period) || period <= 0f ? 0.3f : period;
                    float a = float.IsNaN(amplitude) ? 1f : amplitude, shift;
                    if (a < 1f)
                    {
                        a = 1f;
                        shift = p / 4f;
                    }
                    else shift = p / (2f * MathF.PI) * MathF.Asin(1f / a);
                    return a * MathF.Pow(2f, -10f * t) * MathF.Sin((t - shift) * 2f * MathF.PI / p) + 1f;
                case Ease.InBounce: return 1f - Bounce(1f - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
                default: return t * (2f - t);
            }
        }

        static float Bounce(float t)
        {
            const float k = 7.5625f, d = 2.75f;
            if (t < 1f / d) return k * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
            t -= 2.625f / d;
            return k * t * t + 0.984375f;
        }

        // Goes to the end and back as many times as the overshoot says (1 when not given): an odd count ends on
        // the end value, an even one on the start. Each leg is shaped by Out or InOut quad.
        static float Flash(Ease e, float t, float count)
        {
            // DOTween also reads the period as a power that weakens or strengthens the flashes
            // over time. This stub ignores the period, so every leg reaches full strength.
            int n = float.IsNaN(count) ? 1 : Math.Max(1, (int)MathF.Round(count));
            float p = Mathf.Clamp01(t) * n;
            int leg = Math.Min((int)p, n - 1);
            float f = p - leg;
            f = e == Ease.OutFlash ? f * (2f - f) : f < 0.5f ? 2f * f * f : 1f - 2f * (1f - f) * (1f - f);
            return leg % 2 == 0 ? f : 1f - f;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            Engine.LateHooks += Update;
            Engine.ResetHooks += () =>
            {
                foreach (Tween t in s_Tweens) t.m_Active = false;
                s_Tweens.Clear();
            };
        }

        static void Update()
        {
            s_Tweens.RemoveAll(t => !t.m_Active);
            foreach (Tween t in s_Tweens.ToArray())
                if (t.m_Active) t.Update(Time.deltaTime, Time.unscaledDeltaTime);
            s_Tweens.RemoveAll(t => !t.m_Active);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, () => new Vec4(getter()), v => setter(v.x), new Vec4(endValue), duration);
        }

        /// <summary>Whether a live tween has this target; tweens are never paused, so both checks agree.</summary>
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            return s_Tweens.Exists(t => t.m_Active && ReferenceEquals(t.m_Target, targetOrId));
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.m_Active || !ReferenceEquals(t.m_Target, targetOrId)) continue;
                n++;
                t.Stop(complete);
            }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.m_Unscaled = isIndependentUpdate; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t.SetEase(ease, float.NaN, float.NaN); }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            t.m_Ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            t.m_Amplitude = amplitude;
            t.m_Period = period;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnStepComplete = action; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_Loops = loops == 0 ? 1 : loops;
            t.m_LoopType = loopType;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween { t.m_Relative = true; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = delay; return t; }
        public static T SetSpeedBased<T>(this T t) where T : Tween { t.m_SpeedBased = true; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { t.Stop(complete); }

        /// <summary>A wait that holds a coroutine until the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t) { return new TweenWait(t); }

        sealed class TweenWait : YieldInstruction
        {
            readonly Tween _tween;
            internal TweenWait(Tween t) { _tween = t; }
            internal override bool KeepWaiting { get { return _tween.m_Active; } }
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        internal static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snap = false)
        {
            return new Tweener(target, () => Vec4.Of(get()), v => set(v.V3), Vec4.Of(end), duration) { m_Snap = snap };
        }

        internal static Tweener Axis(object target, Func<Vector3> get, Action<Vector3> set, bool y, float end, float duration, bool snap = false)
        {
            return new Tweener(target, () => new Vec4(y ? get().y : get().x), v =>
            {
                Vector3 p = get();
                if (y) p.y = v.x;
                else p.x = v.x;
                set(p);
            }, new Vec4(end), duration) { m_Snap = snap };
        }

        // Punch: a sine of vibrato * duration half-swings decaying to zero; the backward swings are scaled by elasticity.
        internal static Tweener Punch(object target, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity, bool snap = false)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            return new Tweener(target, () => Vec4.Of(get()), v => set(v.V3), default, duration)
            {
                m_Snap = snap,
                m_Offset = x =>
                {
                    float s = MathF.Sin(MathF.PI * n * x);
                    return Vec4.Of(punch * ((s < 0f ? s * elasticity : s) * (1f - x)));
                }
            };
        }

        // Shake: vibrato * duration legs between random points in the xy plane, each turning about 180 degrees
        // from the last (give or take randomness), shrinking to zero when fadeOut, ending on the start.
        internal static Tweener Shake(object target, Func<Vector3> get, Action<Vector3> set, float duration, Vector3 strength, int vibrato, float randomness, bool snap, bool fadeOut)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var points = new Vec4[n + 1];
            float angle = Random.Range(0f, 360f);
            for (int i = 1; i < n; i++)
            {
                if (i > 1) angle += 180f + Random.Range(-randomness, randomness);
                float k = fadeOut ? 1f - (float)i / n : 1f, r = angle * Mathf.Deg2Rad;
                // Points lie only in the xy plane, so strength.z never moves anything. DOTween's
                // transform shakes also offset along z.
                points[i] = Vec4.Of(Vector3.Scale(strength, new Vector3(MathF.Cos(r), MathF.Sin(r), 0f)) * k);
            }
            return new Tweener(target, () => Vec4.Of(get()), v => set(v.V3), default, duration)
            {
                m_Snap = snap,
                m_Offset = x =>
                {
                    float p = x * n;
                    int i = Math.Clamp((int)p, 0, n - 1);
                    return points[i] + (points[i + 1] - points[i]) * (p - i);
                }
            };
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localScale, v => target.localScale = v, true, endValue, duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position, v => target.position = v, false, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position, v => target.position = v, true, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        /// <summary>Tweens the local euler angles; Fast takes the shortest way round each axis unless relative.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Tweener t = Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
            t.m_ShortestRotation = mode == RotateMode.Fast;
            return t;
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return Punch(target, () => target.localPosition, v => target.localPosition = v, punch, duration, vibrato, elasticity, snapping);
        }

        /// <summary>Punches euler angles on top of the local rotation it starts from.</summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Quaternion start = Quaternion.identity;
            return Punch(target, () => { start = target.localRotation; return Vector3.zero; },
                v => target.localRotation = start * Quaternion.Euler(v), punch, duration, vibrato, elasticity);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return Shake(target, () => target.localPosition, v => target.localPosition = v, duration, strength, vibrato, randomness, snapping, fadeOut);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return Shake(target, () => target.localScale, v => target.localScale = v, duration, new Vector3(strength, strength, strength), vibrato, randomness, false, fadeOut);
        }
    }

    public static class DOTweenModuleUI
    {
        static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return new Tweener(target, () => new Vec4(get()), v => set(v.x), new Vec4(end), duration);
        }

        static Tweener Fade(Graphic g, float end, float duration)
        {
            return Float(g, () => g.color.a, a =>
            {
                Color c = g.color;
                c.a = a;
                g.color = c;
            }, end, duration);
        }

        static Tweener Tint(Graphic g, Color end, float duration)
        {
            return new Tweener(g, () => Vec4.Of(g.color), v => g.color = v.C, Vec4.Of(end), duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration) { return Fade(target, endValue, duration); }
        public static Tweener DOFade(this Text target, float endValue, float duration) { return Fade(target, endValue, duration); }
        public static Tweener DOColor(this Image target, Color endValue, float duration) { return Tint(target, endValue, duration); }
        public static Tweener DOColor(this Text target, Color endValue, float duration) { return Tint(target, endValue, duration); }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Float(target, () => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Axis(target, () => target.anchoredPosition, v => target.anchoredPosition = v, false, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Axis(target, () => target.anchoredPosition, v => target.anchoredPosition = v, true, endValue, duration, snapping);
        }

        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return ShortcutExtensions.Shake(target, () => target.anchoredPosition, v => target.anchoredPosition = v, duration,
                new Vector3(strength, strength, 0f), vibrato, randomness, snapping, fadeOut);
        }
    }

    public static class DOTweenModuleAudio
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vec4(target.volume), v => target.volume = v.x, new Vec4(Mathf.Clamp01(endValue)), duration);
        }
    }
}
