// Stand-in for the Unity player's frame loop: component messages (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy), Invoke, coroutines, Destroy at the frame's end, and the frame
// clock behind Time. The host (the player stand-in or a test) drives it with Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string MethodName;
        internal Func<bool> WaitUntil;
        internal bool EndOfFrame;
        internal bool Done;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class EngineLoop
    {
        private static readonly List<Component> _live = new List<Component>();
        private static readonly List<GameObject> _roots = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Invocation> _invokes = new List<Invocation>();
        private static readonly List<KeyValuePair<Object, float>> _toDestroy = new List<KeyValuePair<Object, float>>();

        private class Invocation
        {
            public MonoBehaviour Target;
            public string Method;
            public float Due;
            public float Repeat;
        }

        public static event Action BeforeUpdate;

        /// <summary>
        /// Each call is one frame with the given step rather than a measured one. FixedUpdate runs
        /// exactly once per frame, just before Update. Unity instead runs it zero or more times on
        /// its own fixed timestep, and skips it while timeScale is 0.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 30f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // Grows only by the frame's step here, whereas in Unity it reads the real clock.
            Time.realtimeSinceStartup += deltaTime;
            Input.BeginFrame();
            if (BeforeUpdate != null)
            {
                BeforeUpdate();
            }
            foreach (Component c in _live.ToList())
            {
                if (!c._started && Runs(c))
                {
                    c._started = true;
                    Messages.Invoke(c, "Start", null);
                }
            }
            foreach (Component c in _live.ToList())
            {
                if (c._started && Runs(c))
                {
                    // Time.deltaTime keeps the frame's value inside FixedUpdate here, unlike
                    // Unity, which gives fixedDeltaTime there.
                    Messages.Invoke(c, "FixedUpdate", null);
                    Messages.Invoke(c, "Update", null);
                }
            }
            foreach (Invocation i in _invokes.ToList())
            {
                if (i.Due <= Time.time && _invokes.Contains(i))
                {
                    if (i.Repeat > 0f)
                    {
                        i.Due += i.Repeat;
                    }
                    else
                    {
                        _invokes.Remove(i);
                    }
                    if (!i.Target._destroyed)
                    {
                        Messages.Invoke(i.Target, i.Method, null);
                    }
                }
            }
            StepCoroutines(false);
            foreach (Component c in _live.ToList())
            {
                if (c._started && Runs(c))
                {
                    Messages.Invoke(c, "LateUpdate", null);
                }
            }
            StepCoroutines(true);
            foreach (KeyValuePair<Object, float> d in _toDestroy.ToList())
            {
                if (d.Value <= Time.time)
                {
                    _toDestroy.Remove(d);
                    d.Key.DestroyNow();
                }
            }
        }

        public static void Frames(int count, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < count; i++)
            {
                Frame(deltaTime);
            }
        }

        public static void Reset()
        {
            foreach (GameObject g in _roots.ToList())
            {
                g.DestroyNow();
            }
            _live.Clear();
            _roots.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _toDestroy.Clear();
            BeforeUpdate = null;
            Time.time = 0f;
            Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
        }

        private static bool Runs(Component c)
        {
            return !c._destroyed && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy;
        }

        internal static IEnumerable<Component> LiveComponents()
        {
            return _live.Where(c => !c._destroyed);
        }

        internal static IEnumerable<GameObject> Roots()
        {
            return _roots.Where(g => !g._destroyed).ToList();
        }

        public static GameObject[] RootObjects()
        {
            return Roots().ToArray();
        }

        internal static void AddRoot(GameObject g)
        {
            if (!_roots.Contains(g))
            {
                _roots.Add(g);
            }
        }

        internal static void RemoveRoot(GameObject g)
        {
            _roots.Remove(g);
        }

        internal static void Added(Component c)
        {
            if (!c.transform.root.gameObject._isAsset)
            {
                _live.Add(c);
            }
            Sync(c);
        }

        internal static void Sync(Component c)
        {
            if (c._destroyed || !_live.Contains(c))
            {
                return;
            }
            bool active = c.gameObject.activeInHierarchy;
            if (active && !c._awoken)
            {
                c._awoken = true;
                Messages.Invoke(c, "Awake", null);
            }
            bool enabled = active && (!(c is Behaviour b) || b.enabled);
            if (enabled && !c._enabledCalled && c is Behaviour)
            {
                c._enabledCalled = true;
                Messages.Invoke(c, "OnEnable", null);
            }
            else if (!enabled && c._enabledCalled)
            {
                c._enabledCalled = false;
                Messages.Invoke(c, "OnDisable", null);
            }
        }

        internal static void ActiveChanged(GameObject g, bool wasActive)
        {
            if (wasActive == g.activeInHierarchy)
            {
                return;
            }
            foreach (Transform t in g.transform.SelfAndDescendants().ToList())
            {
                foreach (Component c in t.gameObject._components.ToList())
                {
                    Sync(c);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            Sync(b);
        }

        internal static void Removing(Component c, bool wasActive)
        {
            if (c._enabledCalled)
            {
                c._enabledCalled = false;
                Messages.Invoke(c, "OnDisable", null);
            }
            if (c._awoken)
            {
                Messages.Invoke(c, "OnDestroy", null);
            }
            _live.Remove(c);
            _coroutines.RemoveAll(r => r.Owner == c);
            _invokes.RemoveAll(i => i.Target == c);
        }

        internal static void ScheduleDestroy(Object obj, float when)
        {
            _toDestroy.Add(new KeyValuePair<Object, float>(obj, when));
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            _invokes.Add(new Invocation { Target = target, Method = method, Due = Time.time + delay, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            _invokes.RemoveAll(i => i.Target == target && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return _invokes.Any(i => i.Target == target && i.Method == method);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { Owner = owner, Routine = routine, MethodName = methodName };
            // Starting a coroutine on an inactive object quietly returns a finished one here;
            // Unity also refuses it but logs an error.
            if (routine == null || !owner.gameObject.activeInHierarchy)
            {
                c.Done = true;
                return c;
            }
            _coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in _coroutines.Where(c => c.Owner == owner && match(c)).ToList())
            {
                c.Done = true;
                _coroutines.Remove(c);
            }
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in _coroutines.ToList())
            {
                if (c.Done || c.EndOfFrame != endOfFrame || !_coroutines.Contains(c))
                {
                    continue;
                }
                if (c.Owner._destroyed || !c.Owner.gameObject.activeInHierarchy)
                {
                    c.Done = true;
                    _coroutines.Remove(c);
                    continue;
                }
                if (c.WaitUntil == null || c.WaitUntil())
                {
                    Step(c);
                }
            }
        }

        private static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                c.Done = true;
                _coroutines.Remove(c);
                return;
            }
            object y = c.Routine.Current;
            c.EndOfFrame = y is WaitForEndOfFrame;
            int frame = Time.frameCount;
            if (y is WaitForSeconds w)
            {
                float due = Time.time + w._seconds;
                c.WaitUntil = () => Time.time >= due;
            }
            else if (y is Coroutine inner)
            {
                c.WaitUntil = () => inner.Done;
            }
            else if (y is IEnumerator nested)
            {
                Coroutine n = StartCoroutine(c.Owner, nested, null);
                c.WaitUntil = () => n.Done;
            }
            else if (y is WWW www)
            {
                c.WaitUntil = () => www.isDone;
            }
            else
            {
                // WaitForFixedUpdate gets no handling of its own and falls through here, resuming
                // on the next frame, whereas Unity resumes it after the next FixedUpdate.
                c.WaitUntil = () => Time.frameCount > frame || c.EndOfFrame;
            }
        }
    }
}
