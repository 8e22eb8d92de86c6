// Stand-in for the Unity engine's audio, particle, animator, renderer and camera components (AudioSource,
// AudioClip, AudioLowPassFilter, ParticleSystem, Animator, Renderer, SpriteRenderer, LineRenderer, Camera,
// Texture, RenderTexture): state only, no output. Sounds play for their clip's length in unscaled time,
// particle systems emit and die out in scaled time, animators run the animation events a scene gives them,
// renderers get OnBecameVisible/OnBecameInvisible from the cameras' orthographic views, and the camera
// converts between world, viewport and screen points.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's audio, particle, animator, renderer and camera components as state with no
    /// output. Each frame start drops destroyed instances, then advances audio sources in unscaled
    /// time, particle systems in scaled time and animators' pending events. After LateUpdate,
    /// renderers get visibility messages from the live cameras' views. A reset empties every
    /// registry and the Played list.
    /// </summary>
    internal static class ComponentHooks
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            Engine.FrameStartHooks += () =>
            {
                AudioSource.s_All.RemoveAll(a => a.m_Destroyed);
                foreach (AudioSource a in AudioSource.s_All.ToArray()) a.Advance(Time.unscaledDeltaTime);
                ParticleSystem.s_All.RemoveAll(p => p.m_Destroyed);
                foreach (ParticleSystem p in ParticleSystem.s_All.ToArray()) p.Advance(Time.deltaTime);
                Animator.s_All.RemoveAll(a => a.m_Destroyed);
                foreach (Animator a in Animator.s_All.ToArray()) a.Advance();
            };
            Engine.LateHooks += Renderer.UpdateVisibility;
            Engine.ResetHooks += () =>
            {
                AudioSource.s_All.Clear();
                AudioSource.Played.Clear();
                ParticleSystem.s_All.Clear();
                Animator.s_All.Clear();
                Renderer.s_All.Clear();
                Camera.s_All.Clear();
            };
        }
    }

    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public float length { get; private set; }

        /// <summary>Host call: a clip of the given length in seconds.</summary>
        public static AudioClip Create(string name, float lengthSeconds) { return new AudioClip { name = name, length = lengthSeconds }; }
    }

    public sealed class AudioSource : Behaviour
    {
        internal static readonly List<AudioSource> s_All = new List<AudioSource>();

        /// <summary>Host view: every clip started by Play or PlayOneShot since the last reset, in order.</summary>
        public static readonly List<AudioClip> Played = new List<AudioClip>();

        AudioClip m_Clip;
        [NonSerialized] bool m_Playing, m_Paused, m_WasLive;
        [NonSerialized] float m_Time;
        [NonSerialized] List<float> m_Shots = new List<float>();

        public AudioSource() { s_All.Add(this); }

        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public AudioClip clip { get { return m_Clip; } set { Observe(); m_Clip = value; } }
        public float time { get { return m_Time; } set { m_Time = value; } }
        public bool isPlaying { get { Observe(); return m_WasLive && !m_Paused && (m_Playing || m_Shots.Count > 0); } }

        bool Live { get { return !m_Destroyed && enabled && gameObject.m_Live; } }

        // Becoming live plays the clip when playOnAwake (the clip it has by then, as a clone's); going away stops it.
        void Observe()
        {
            bool live = Live;
            if (live == m_WasLive) return;
            m_WasLive = live;
            if (!live) Stop();
            else if (playOnAwake && !m_Playing) Play();
        }

        public void Play()
        {
            Observe();
            if (!m_WasLive || m_Clip == null) return;
            bool resume = m_Paused && m_Playing;
            m_Paused = false;
            if (resume) return;
            m_Playing = true;
            m_Time = 0f;
            Played.Add(m_Clip);
        }

        /// <summary>
        /// volumeScale is ignored here and no sound is produced; in Unity it scales the loudness of
        /// the shot.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Observe();
            if (!m_WasLive || clip == null) return;
            m_Shots.Add(clip.length);
            Played.Add(clip);
        }

        public void Stop()
        {
            Observe();
            m_Playing = m_Paused = false;
            m_Time = 0f;
            m_Shots.Clear();
        }

        public void Pause()
        {
            Observe();
            m_Paused = m_Playing || m_Shots.Count > 0;
        }

        public void UnPause() { m_Paused = false; }

        internal void Advance(float dt)
        {
            Observe();
            if (!m_WasLive || m_Paused) return;
            float step = dt * Mathf.Abs(pitch);
            for (int i = m_Shots.Count - 1; i >= 0; i--)
                if ((m_Shots[i] -= step) <= 0f) m_Shots.RemoveAt(i);
            if (!m_Playing) return;
            m_Time += step;
            float len = m_Clip != null ? m_Clip.length : 0f;
            if (m_Time < len) return;
            if (loop) m_Time = len > 0f ? m_Time % len : 0f;
            else
            {
                m_Playing = false;
                m_Time = 0f;
            }
        }
    }

    public sealed class AudioLowPassFilter : Behaviour
    {
    }

    /// <summary>A system plays while it emits (until stopped) and until its last particles, which live
    /// startLifetime seconds of scaled time, have died. Play/Stop/Clear/IsAlive reach its active children
    /// too unless withChildren is false.</summary>
    public sealed class ParticleSystem : Component
    {
        internal static readonly List<ParticleSystem> s_All = new List<ParticleSystem>();

        float m_Lifetime = 5f;
        bool m_Emission = true;
        List<Sprite> m_Sprites = new List<Sprite>();
        [NonSerialized] bool m_Playing, m_Emitting, m_WasLive;
        [NonSerialized] float m_AliveUntil = float.NegativeInfinity;

        public ParticleSystem() { s_All.Add(this); }

        public struct EmissionModule
        {
            internal ParticleSystem m_System;
            public bool enabled { get { return m_System.m_Emission; } set { m_System.m_Emission = value; } }
        }

        public struct TextureSheetAnimationModule
        {
            internal ParticleSystem m_System;

            public void SetSprite(int index, Sprite sprite)
            {
                while (m_System.m_Sprites.Count <= index) m_System.m_Sprites.Add(null);
                m_System.m_Sprites[index] = sprite;
            }
        }

        public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }
        public TextureSheetAnimationModule textureSheetAnimation { get { return new TextureSheetAnimationModule { m_System = this }; } }
        public bool enableEmission { get { return m_Emission; } set { m_Emission = value; } }

        public bool isPlaying { get { Observe(); return m_Playing; } }

        public void Play(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.PlayOne(); }
        public void Stop(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.StopOne(); }
        public void Clear(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.ClearOne(); }
        public bool IsAlive(bool withChildren = true) { return Systems(withChildren).Any(p => p.AliveOne()); }

        ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }

        bool Live { get { return !m_Destroyed && gameObject.m_Live; } }

        // Activation plays the system; deactivation stops and clears it.
        void Observe()
        {
            bool live = Live;
            if (live == m_WasLive) return;
            m_WasLive = live;
            if (live) PlayOne();
            else
            {
                m_Playing = m_Emitting = false;
                m_AliveUntil = float.NegativeInfinity;
            }
        }

        void PlayOne()
        {
            Observe();
            if (!m_WasLive) return;
            m_Playing = m_Emitting = true;
            if (m_Emission) m_AliveUntil = Mathf.Max(m_AliveUntil, Time.time + m_Lifetime);
        }

        void StopOne()
        {
            Observe();
            m_Emitting = false;
            if (Time.time >= m_AliveUntil) m_Playing = false;
        }

        void ClearOne()
        {
            Observe();
            m_AliveUntil = float.NegativeInfinity;
            if (!m_Emitting) m_Playing = false;
        }

        bool AliveOne()
        {
            Observe();
            return m_Emitting || Time.time < m_AliveUntil;
        }

        internal void Advance(float dt)
        {
            Observe();
            if (!m_Playing) return;
            if (m_Emitting && m_Emission) m_AliveUntil = Time.time + m_Lifetime;
            if (!m_Emitting && Time.time >= m_AliveUntil) m_Playing = false;
        }
    }

    /// <summary>Keeps its parameters and runs the animation events of the clips a scene gives it (AddEvent): a clip
    /// starts when the animator becomes enabled on a live object (parameter null) or when a bool parameter changes to
    /// the clip's value, and each of its events calls its method on the object's scripts that many seconds of scaled
    /// time later. A clip that starts drops the events left of the one before; a disabled animator runs none.</summary>
    public sealed class Animator : Behaviour
    {
        internal static readonly List<Animator> s_All = new List<Animator>();

        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        readonly List<Tuple<string, bool, float, string>> m_Events = new List<Tuple<string, bool, float, string>>();
        [NonSerialized] List<KeyValuePair<float, string>> m_Pending = new List<KeyValuePair<float, string>>();
        [NonSerialized] bool m_WasOn;

        public Animator() { s_All.Add(this); }

        /// <summary>Host call: the clip started by the parameter's value (or, for null, by enabling) calls the method after time seconds.</summary>
        public void AddEvent(string parameter, bool value, float time, string method) { m_Events.Add(Tuple.Create(parameter, value, time, method)); }

        void StartClip(string parameter, bool value)
        {
            m_Pending.Clear();
            foreach (var e in m_Events)
                if (e.Item1 == parameter && e.Item2 == value) m_Pending.Add(new KeyValuePair<float, string>(Time.time + e.Item3, e.Item4));
        }

        internal void Advance()
        {
            bool on = !m_Destroyed && enabled && gameObject.m_Live;
            if (on && !m_WasOn) StartClip(null, true);
            m_WasOn = on;
            if (!on) m_Pending.Clear();
            foreach (var due in m_Pending.Where(p => p.Key <= Time.time).ToArray())
            {
                m_Pending.Remove(due);
                Engine.Message(gameObject, due.Value);
            }
        }

        T Get<T>(string name) { return m_Values.TryGetValue(name, out object v) && v is T t ? t : default(T); }

        public void SetBool(string name, bool value)
        {
            if (GetBool(name) != value) StartClip(name, value);
            m_Values[name] = value;
        }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
    }

    public class Renderer : Component
    {
        internal static readonly List<Renderer> s_All = new List<Renderer>();

        [NonSerialized] bool m_Visible;

        public Renderer() { s_All.Add(this); }

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        /// <summary>
        /// A plain renderer, and so a LineRenderer, has zero-size bounds at its position here; in
        /// Unity the bounds enclose the drawn geometry, such as a line's points.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        // After LateUpdate: a live enabled renderer is visible when its bounds touch a live camera's view.
        internal static void UpdateVisibility()
        {
            s_All.RemoveAll(r => r.m_Destroyed);
            Camera[] cameras = Camera.s_All.Where(c => c.Live).ToArray();
            foreach (Renderer r in s_All.ToArray())
            {
                if (r.m_Destroyed) continue;
                bool visible = r.enabled && r.gameObject.m_Live && cameras.Any(c => c.Sees(r.bounds));
                if (visible == r.m_Visible) continue;
                r.m_Visible = visible;
                Engine.Message(r.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public bool flipX { get; set; }

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 s = transform.lossyScale;
                Vector3 size = Vector3.Scale(sprite.bounds.size, s);
                return new Bounds(transform.position + Vector3.Scale(sprite.bounds.center, s),
                    new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
            }
        }
    }

    public sealed class LineRenderer : Renderer { }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class RenderTexture : Texture { }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

    /// <summary>An orthographic view centred on the camera's position (rotation ignored), of half height
    /// orthographicSize and the aspect of its pixel rect on the screen (or its target texture).</summary>
    public sealed class Camera : Behaviour
    {
        internal static readonly List<Camera> s_All = new List<Camera>();

        public enum MonoOrStereoscopicEye { Mono }

        public Camera() { s_All.Add(this); }

        /// <summary>The first live enabled camera tagged "MainCamera".</summary>
        public static Camera main { get { return s_All.FirstOrDefault(c => c.Live && c.CompareTag("MainCamera")); } }

        internal bool Live { get { return !m_Destroyed && enabled && gameObject.m_Live; } }

        /// <summary>
        /// orthographic is only stored here: Sees and every point conversion below use an
        /// orthographic view whatever its value, unlike Unity, which projects in perspective when
        /// it is false.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public float depth { get; set; }
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public int cullingMask { get; set; } = -1;
        public bool allowHDR { get; set; } = true;
        public bool allowMSAA { get; set; } = true;
        public RenderTexture targetTexture { get; set; }

        int TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        int TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        public int pixelWidth { get { return (int)(TargetWidth * rect.width); } }
        public int pixelHeight { get { return (int)(TargetHeight * rect.height); } }
        public Rect pixelRect { get { return new Rect(rect.x * TargetWidth, rect.y * TargetHeight, pixelWidth, pixelHeight); } }
        /// <summary>
        /// aspect is read-only here and is derived from the pixel rect on each read; Unity also
        /// lets it be set to override that ratio.
        /// </summary>
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        internal bool Sees(Bounds b)
        {
            Vector3 c = transform.position;
            return Mathf.Abs(b.center.x - c.x) <= orthographicSize * aspect + b.extents.x
                && Mathf.Abs(b.center.y - c.y) <= orthographicSize + b.extents.y;
        }

        /// <summary>
        /// Rotation is ignored and z is the plain difference in world z. In Unity the viewport z is
        /// the distance along the camera's forward axis, which gives the same value only for an
        /// unrotated camera.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = 2f * orthographicSize;
            return new Vector3((p.x - c.x) / (h * aspect) + 0.5f, (p.y - c.y) / h + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            float h = 2f * orthographicSize;
            return new Vector3(c.x + (v.x - 0.5f) * h * aspect, c.y + (v.y - 0.5f) * h, c.z + v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Rect r = pixelRect;
            return ViewportToWorldPoint(new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 p, MonoOrStereoscopicEye eye) { return WorldToScreenPoint(p); }
        public Vector3 ScreenToWorldPoint(Vector3 s, MonoOrStereoscopicEye eye) { return ScreenToWorldPoint(s); }
    }
}
