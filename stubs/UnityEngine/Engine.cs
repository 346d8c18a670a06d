// Stands in for the engine: the frame loop that calls the scripts' messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part: it holds the live GameObjects and, at a fixed time step, runs
    /// Awake/OnEnable/Start, FixedUpdate, Update, coroutines, Invoke and LateUpdate.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<Component> awake = new HashSet<Component>();
        static readonly HashSet<Component> started = new HashSet<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static int frame;
        static bool inFrame;

        /// <summary>The frame whose Update sees a change made now.</summary>
        public static int NextUpdateFrame { get { return inFrame ? frame : frame + 1; } }

        /// <summary>Forgets every object and resets time, as a fresh play mode would.</summary>
        public static void Reset()
        {
            objects.Clear();
            awake.Clear();
            started.Clear();
            coroutines.Clear();
            invocations.Clear();
            doomed.Clear();
            frame = 0;
            Time.Reset();
        }

        internal static void Register(GameObject g) { objects.Add(g); }
        internal static void Unregister(GameObject g) { objects.Remove(g); }
        internal static IEnumerable<GameObject> Objects() { return objects.Where(g => !g.destroyed).ToList(); }
        internal static IEnumerable<Component> AllComponents() { return Objects().SelectMany(g => g.components.Where(c => !c.destroyed)).ToList(); }
        /// <summary>Any live GameObject of that name, active or not.</summary>
        public static GameObject FindAny(string name) { return Objects().FirstOrDefault(g => g.name == name); }

        internal static bool IsAwake(Component c) { return awake.Contains(c); }

        internal static void Awaken(Component c)
        {
            if (!awake.Add(c))
            {
                return;
            }
            Message(c, "Awake", null);
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !c.destroyed)
            {
                Message(c, "OnEnable", null);
            }
        }

        internal static void Activate(GameObject g)
        {
            if (!g.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in g.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (!awake.Contains(c))
                {
                    Awaken(c);
                }
                else if (b != null && b.enabled)
                {
                    Message(c, "OnEnable", null);
                }
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.enabled && awake.Contains(c))
                {
                    Message(c, "OnDisable", null);
                }
                coroutines.RemoveAll(co => co.owner == c);
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                if (child.gameObject.selfActive)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        /// <summary>Calls a message by name on a component, public or private, as the engine does.</summary>
        public static void Message(Component c, string name, object value)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null)
            {
                return;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { value };
            // An exception in a script escapes Step and ends the frame there; Unity logs it and
            // goes on with the next script.
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            }
            methods[key] = found;
            return found;
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return AllComponents().OfType<MonoBehaviour>().Where(b => b.enabled && b.gameObject.activeInHierarchy && awake.Contains(b)).ToList();
        }

        /// <summary>Runs one frame of the loop.</summary>
        public static void Step()
        {
            frame++;
            inFrame = true;
            Time.Advance(FrameTime);
            List<MonoBehaviour> running = Running().ToList();
            foreach (MonoBehaviour b in running)
            {
                if (started.Add(b) && Alive(b))
                {
                    Message(b, "Start", null);
                }
            }
            // FixedUpdate runs exactly once a frame while timeScale is above 0; Unity runs it as
            // often as the fixed step fits the elapsed time, from zero to several times.
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
            }
            Each("Update");
            // Animators tick before the coroutines; Unity updates animation after yield-null and
            // WaitForSeconds coroutines, just before LateUpdate.
            foreach (Animator a in AllComponents().OfType<Animator>().Where(a => a.enabled && a.gameObject.activeInHierarchy))
            {
                a.Tick();
            }
            RunInvocations();
            RunCoroutines(false);
            Each("LateUpdate");
            Each("OnGUI");
            RunCoroutines(true);
            foreach (KeyValuePair<Object, float> d in doomed.ToList())
            {
                if (d.Value <= Time.time)
                {
                    doomed.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            inFrame = false;
        }

        /// <summary>Runs frames until the given seconds of scaled time have passed.</summary>
        public static void Run(int frames)
        {
            // Counts frames, not seconds: Run(50) calls Step 50 times, one second of FrameTime.
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        static bool Alive(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Running())
            {
                if (Alive(b) && started.Contains(b))
                {
                    Message(b, message, null);
                }
            }
        }

        static void RunInvocations()
        {
            foreach (Invocation i in invocations.ToList())
            {
                if (i.owner.destroyed || !i.owner.gameObject.activeInHierarchy)
                {
                    invocations.Remove(i);
                    continue;
                }
                if (i.time <= Time.time)
                {
                    invocations.Remove(i);
                    Message(i.owner, i.method, null);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invocations.Add(new Invocation { owner = owner, method = method, time = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => i.owner == owner && i.method == method);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && which(c)).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                // A coroutine that yields WaitForEndOfFrame on the frame it last ran is skipped by
                // this frame's end pass and resumes at the end of the next frame; Unity resumes it
                // at the end of the same frame.
                if (co.done || co.lastFrame == frame || co.endOfFrame != endOfFrame)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    coroutines.Remove(co);
                    continue;
                }
                if (co.waitFor != null && !co.waitFor.done)
                {
                    continue;
                }
                if (Time.time < co.until)
                {
                    continue;
                }
                Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = frame;
            co.waitFor = null;
            co.until = 0;
            co.endOfFrame = false;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                if (!top.MoveNext())
                {
                    co.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    co.stack.Push((IEnumerator)current);
                    continue;
                }
                // Any other yielded value, null included, just waits one frame.
                if (current is WaitForSeconds)
                {
                    co.until = Time.time + ((WaitForSeconds)current).seconds;
                }
                else if (current is WaitForEndOfFrame)
                {
                    co.endOfFrame = true;
                }
                else if (current is Coroutine)
                {
                    co.waitFor = (Coroutine)current;
                }
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void Destroy(Object obj, float delay)
        {
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject g = obj as GameObject;
            if (g != null)
            {
                foreach (Transform child in g.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                if (g.activeInHierarchy)
                {
                    Deactivate(g);
                }
                foreach (Component c in g.components.ToList())
                {
                    DestroyComponent(c);
                }
                if (g.transform.parent != null)
                {
                    g.transform.parent.children.Remove(g.transform);
                }
                g.destroyed = true;
                objects.Remove(g);
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                Behaviour b = component as Behaviour;
                if (b != null && b.enabled && awake.Contains(b) && b.gameObject.activeInHierarchy)
                {
                    Message(b, "OnDisable", null);
                }
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (awake.Contains(c))
            {
                Message(c, "OnDestroy", null);
            }
            c.destroyed = true;
            awake.Remove(c);
            started.Remove(c);
            coroutines.RemoveAll(co => co.owner == c);
            invocations.RemoveAll(i => i.owner == c);
        }

        /// <summary>
        /// Instantiate: copies the object, its children and its components' fields; references
        /// inside the copied hierarchy point at the copies, as the engine's do.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            // Assets such as materials and clips come back as the same object, where Unity's
            // Instantiate returns a copy.
            if (!(original is GameObject) && !(original is Component))
            {
                return original;
            }
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.transform.SetParent(parent, false);
            if (parent == null)
            {
                copy.transform.localPosition = source.transform.position;
                copy.transform.localRotation = source.transform.rotation;
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                copy.transform.rotation = rotation.Value;
            }
            if (copy.activeInHierarchy)
            {
                Activate(copy);
            }
            return original is GameObject ? (Object)copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.selfActive = source.selfActive;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            map[source.transform] = t;
            foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                Component clone = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(c.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(t, false);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Every instance field is copied, private and non-serialized ones too, where Unity
            // copies only serialized fields; references outside the hierarchy and other
            // collections stay shared with the original.
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    object mapped;
                    if (value != null && map.TryGetValue(value, out mapped))
                    {
                        value = mapped;
                    }
                    else if (value is Array && f.FieldType.GetElementType() != null && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Array a = (Array)((Array)value).Clone();
                        for (int i = 0; i < a.Length; i++)
                        {
                            object item = a.GetValue(i);
                            if (item != null && map.TryGetValue(item, out mapped))
                            {
                                a.SetValue(mapped, i);
                            }
                        }
                        value = a;
                    }
                    else if (value is IList && value.GetType().IsGenericType)
                    {
                        IList list = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in (IList)value)
                        {
                            list.Add(item != null && map.TryGetValue(item, out mapped) ? mapped : item);
                        }
                        value = list;
                    }
                    f.SetValue(to, value);
                }
            }
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator routine;
        internal bool done;
        internal int lastFrame;
        internal float until;
        internal bool endOfFrame;
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public static void print(object message) { Debug.Log(message); }
    }
}
