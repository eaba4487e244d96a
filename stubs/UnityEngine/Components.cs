// Stand-in for the engine's built-in components (cameras, renderers, colliders, animation,
// particles, audio): they keep the values set on them and draw, sound and simulate nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public bool orthographic;
        public float orthographicSize = 1f;
        public float depth;
        public int cullingMask = -1;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                // Unity gives null when no enabled camera is tagged MainCamera. Here the first
                // live camera is returned instead.
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

        public static Camera[] allCameras
        {
            get { return EngineLoop.LiveComponents().OfType<Camera>().Where(c => c.isActiveAndEnabled).ToArray(); }
        }

        private float _aspect;

        public float aspect
        {
            // Unity derives this from the camera's pixel rect. Here rect is ignored, and the full
            // screen is used unless aspect was set.
            get { return _aspect > 0f ? _aspect : (float)Screen.width / Screen.height; }
            set { _aspect = value; }
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float halfH = orthographic ? orthographicSize : v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * aspect;
            var local = new Vector3((v.x * 2f - 1f) * halfW, (v.y * 2f - 1f) * halfH, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float halfH = orthographic ? orthographicSize : local.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * aspect;
            return new Vector3((local.x / halfW + 1f) * 0.5f, (local.y / halfH + 1f) * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic)
            {
                return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
            }
            // This ray starts at the camera's position, while Unity starts a perspective ray on
            // the near clip plane.
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1f)) - transform.position);
        }
    }

    public class Renderer : Component
    {
        private Material _material;

        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public bool isVisible
        {
            // Unity's isVisible means some camera renders the object. Here it only means enabled
            // and active.
            get { return enabled && gameObject.activeInHierarchy; }
        }

        public Material material
        {
            get { return _material ?? (_material = new Material((Shader)null) { name = name }); }
            set { _material = value; }
        }

        public Bounds bounds
        {
            // This is a box of lossyScale around the position, not the mesh's world bounds that
            // Unity gives.
            get { return new Bounds(transform.position, transform.lossyScale); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class MeshCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
        public bool detectCollisions { get; set; } = true;

        /// <summary>
        /// Unity's SimpleMove drops the y of speed, adds gravity, collides and returns whether the
        /// controller is grounded. This just moves by speed times deltaTime and returns true.
        /// </summary>
        public bool SimpleMove(Vector3 speed)
        {
            transform.position += speed * Time.deltaTime;
            return true;
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float length
        {
            get { return clip.length; }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> _states = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public bool isPlaying
        {
            get { return _states.Any(s => s.enabled); }
        }

        public AnimationState this[string name]
        {
            get { return State(name, false); }
        }

        private AnimationState State(string name, bool create)
        {
            AnimationState s = _states.FirstOrDefault(x => x.name == name);
            if (s == null && create)
            {
                s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                _states.Add(s);
            }
            return s;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            State(newName, true).clip = clip;
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        /// <summary>
        /// Unity returns false for a name with no clip. Here an unknown name gets a new state with
        /// a clip of length 1, and true is returned.
        /// </summary>
        public bool Play(string animation)
        {
            foreach (AnimationState s in _states)
            {
                s.enabled = false;
            }
            AnimationState st = State(animation, true);
            st.enabled = true;
            st.time = 0f;
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = State(name, false);
            return s != null && s.enabled;
        }

        public void Stop()
        {
            foreach (AnimationState s in _states)
            {
                s.enabled = false;
            }
        }

        public void Stop(string name)
        {
            AnimationState s = State(name, false);
            if (s != null)
            {
                s.enabled = false;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _states.ToList().GetEnumerator();
        }

        private void Update()
        {
            foreach (AnimationState s in _states.Where(x => x.enabled))
            {
                s.time += Time.deltaTime * s.speed;
                WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                if (s.time >= s.length && mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever)
                {
                    s.enabled = false;
                }
            }
        }
    }

    public class Light : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }
        public float duration { get; set; } = 1f;

        public void Play()
        {
            // This stays playing until Stop, while Unity's non-looping system stops by itself.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Clear()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // This stays playing until Stop even without loop, unlike Unity, where it ends with
            // the clip.
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public struct LayerMask
    {
        private static readonly List<string> _layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public int value { get; set; }

        public static int NameToLayer(string layerName)
        {
            // Unity returns -1 for an unknown name. Here the name is added, so the first unknown
            // name becomes layer 6 and keeps that index.
            int i = _layers.IndexOf(layerName);
            if (i < 0 && !string.IsNullOrEmpty(layerName))
            {
                _layers.Add(layerName);
                i = _layers.Count - 1;
            }
            return i;
        }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity, -1);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, -1);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Raycast(ray, out hitInfo, distance, -1);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = distance;
            bool hit = false;
            foreach (Collider c in EngineLoop.LiveComponents().OfType<Collider>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                // Every collider counts as an axis-aligned box of its lossy scale, ignoring
                // rotation and true shape. A ray starting inside one hits it at distance 0, which
                // Unity's physics does not report.
                Vector3 size = c is BoxCollider box ? Vector3.Scale(box.size, c.transform.lossyScale) : c.transform.lossyScale;
                Vector3 center = c is BoxCollider b2 ? c.transform.TransformPoint(b2.center) : c.transform.position;
                var bounds = new Bounds(center, size);
                float t;
                if (Intersect(bounds, ray, out t) && t <= best)
                {
                    best = t;
                    hit = true;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) };
                }
            }
            return hit;
        }

        private static bool Intersect(Bounds b, Ray r, out float t)
        {
            float tmin = 0f, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = r.origin[i], d = r.direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi)
                    {
                        t = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            t = tmin;
            return tmin <= tmax;
        }
    }

    public static class QualitySettings
    {
        public static string[] names { get; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index)
        {
            _level = index;
        }

        private static int _level;
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value) : this(time, value, 0f, 0f)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    public class AnimationCurve
    {
        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
        }

        public Keyframe[] keys { get; set; }

        public int length
        {
            get { return keys.Length; }
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (time <= b.time)
                {
                    float dt = b.time - a.time;
                    float t = dt > 0f ? (time - a.time) / dt : 0f;
                    float t2 = t * t, t3 = t2 * t;
                    return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
                        + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
                }
            }
            return keys[keys.Length - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
    }
}
