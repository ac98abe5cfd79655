// Stand-in for Unity's player loop. Not a Unity API: the host (the example, or a test) drives it.
// Engine.Reset() starts a fresh engine; Engine.Frame() runs one frame: Awake/OnEnable of new objects, Start,
// FixedUpdate with the physics step, Update, Invoke, coroutines, LateUpdate, destroys and a pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Unscaled length of one frame in seconds.</summary>
        public static float frameTime = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool inFrame, inFixed, building, refreshPending;
        internal static bool quit;

        /// <summary>True once the game called Application.Quit.</summary>
        public static bool QuitRequested => quit;

        /// <summary>Forgets every object, scene, input, time and pref: a fresh engine.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            inFrame = inFixed = building = quit = false;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Physics2D.Reset();
            Steamworks.SteamAPI.Reset();
            // A fresh engine always seeds Random with 0, so every run repeats the same sequence,
            // whereas a Unity player starts from a varying seed.
            Random.InitState(0);
            Debug.messages.Clear();
            Application.persistentDataPath = null;
        }

        /// <summary>Takes a GameObject out of the scene as a prefab: a template for Instantiate that never runs.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in go.SelfAndDescendants(true)) { objects.Remove(g); g.inScene = false; }
            return go;
        }

        /// <summary>Registers a scene of the build list with the code that stands in for its scene file.</summary>
        public static void AddScene(string name, Action build = null) { SceneManager.Add(name, build); }

        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }
        public static void Seconds(float seconds) { Frames(Mathf.CeilToInt(seconds / frameTime - 1e-4f)); }

        public static void Frame()
        {
            inFrame = true;
            try
            {
                Time.Advance(frameTime);
                Input.BeginFrame();
                if (refreshPending) RefreshAll();
                foreach (MonoBehaviour mb in LiveBehaviours().Where(m => !m.started).ToList())
                {
                    if (!mb.live || mb.started) continue;
                    mb.started = true;
                    object r = Call(mb, "Start");
                    if (r is IEnumerator e) StartCoroutine(mb, e);
                }
                while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
                {
                    Time.fixedTime += Time.fixedDeltaTime;
                    inFixed = true;
                    Broadcast("FixedUpdate");
                    Physics2D.Step(Time.fixedDeltaTime);
                    inFixed = false;
                }
                Broadcast("Update");
                RunInvokes();
                RunCoroutines(false);
                Broadcast("LateUpdate");
                RunCoroutines(true);
                foreach (var d in destroys.Where(d => d.time <= Time.time).ToList())
                {
                    destroys.Remove(d);
                    DestroyNow(d.obj);
                }
                SceneManager.RunPending();
            }
            finally
            {
                inFrame = inFixed = false;
            }
        }

        // ---- objects ----

        internal static void Register(GameObject g)
        {
            g.inScene = true;
            objects.Add(g);
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed).ToList();

        internal static IEnumerable<Object> FindAll(Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type)) return Live().Where(g => g.activeInHierarchy);
            return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).Cast<Object>();
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours() =>
            objects.ToList().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>().Where(m => m.live && !m.destroyed);

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in LiveBehaviours().Where(m => m.started).ToList())
                if (mb.live && !mb.destroyed) Call(mb, message);
        }

        internal static void Added(Component c)
        {
            if (c is Transform) return;
            Refresh(c.gameObject);
        }

        /// <summary>Brings the components of g and its children in line with their active and enabled state.</summary>
        internal static void Refresh(GameObject root)
        {
            if (!root.inScene) return;
            // In Unity, Awake and OnEnable run inside Instantiate, AddComponent or SetActive;
            // here, outside Frame or while a copy is being built, they are put off to the
            // RefreshAll at the start of the next Frame.
            if (!inFrame || building) { refreshPending = true; return; }
            foreach (GameObject g in root.SelfAndDescendants(true).ToList())
            {
                bool active = g.activeInHierarchy;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed) continue;
                    if (active && !mb.awoken)
                    {
                        mb.awoken = true;
                        Call(mb, "Awake");
                    }
                    bool shouldLive = active && mb.awoken && mb.enabled && !mb.destroyed;
                    if (shouldLive && !mb.live) { mb.live = true; Call(mb, "OnEnable"); }
                    else if (!shouldLive && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                    if (!active) StopCoroutines(mb, c => true);
                }
            }
        }

        internal static void RefreshAll()
        {
            refreshPending = false;
            foreach (GameObject g in objects.ToList())
                if (g.transform.parent == null && !g.destroyed) Refresh(g);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            // Unity always defers Destroy to the end of the frame, or t seconds later; called
            // outside Frame, this stub destroys at once and ignores t.
            if (!inFrame) { DestroyNow(obj); return; }
            destroys.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToList()) DestroyComponent(c);
                g.transform.parentTransform?.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component comp)
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                StopCoroutines(mb, x => true);
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
        }

        internal static void DestroyScene()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
            destroys.RemoveAll(d => d.obj == null);
        }

        // ---- Instantiate ----

        internal static Object Copy(Object original, Vector3? position, bool world, Transform parent, Quaternion? rotation = null)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                ScriptableObject clone = (ScriptableObject)Activator.CreateInstance(so.GetType());
                foreach (FieldInfo f in Fields(so.GetType())) f.SetValue(clone, f.GetValue(so));
                clone.name = so.name + "(Clone)";
                return clone;
            }
            if (!(original is GameObject) && !(original is Component))
            {
                Object plain = (Object)Activator.CreateInstance(original.GetType());
                foreach (FieldInfo f in Fields(original.GetType())) f.SetValue(plain, f.GetValue(original));
                // Unity adds "(Clone)" to the name of any instantiated object; this copy keeps the
                // original name.
                plain.name = original.name;
                return plain;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform))
                        foreach (FieldInfo f in Fields(from.GetType()))
                            f.SetValue(pair.Value, Remap(f.GetValue(from), map));
                Transform t = copy.transform;
                t.parentTransform = null;
                // The world argument is never read: the copy always keeps its local position,
                // rotation and scale under parent, which Unity does only when
                // instantiateInWorldSpace is false.
                if (parent != null) t.SetParent(parent, false);
                if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            }
            finally { building = wasBuilding; }
            Refresh(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeFlag = source.activeFlag };
            map[source] = g;
            Transform st = source.transform, t = g.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[st] = t;
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                g.components_Add(n);
                map[c] = n;
            }
            foreach (Transform child in st.children)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.parentTransform = t;
                t.children.Add(cg.transform);
            }
            return g;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return o != null && map.TryGetValue(o, out Object m) ? m : value;
            if (value is Events.UnityEvent e) return e.Copy();
            if (value is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) n.Add(Remap(item, map));
                return n;
            }
            return value;
        }

        /// <summary>The fields a copy carries: all of the engine's own component types, the serialized ones of the game's.</summary>
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            // Unity copies only fields of types it can serialize and gives the copy its own
            // instance of each serializable class; this copies any public or [SerializeField]
            // field whatever its type, and Remap shares class values, dictionaries and other
            // non-list objects with the original.
            bool engineType = type.Assembly == typeof(Engine).Assembly;
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engineType || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) || f.IsDefined(typeof(SerializeField)))
                        yield return f;
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, object value, bool withValue = true)
        {
            int kind = !withValue ? 0 : value == null ? 1 : 2;
            var key = (type, name + (value == null ? "" : "|" + value.GetType().FullName), kind);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo best = null;
            for (Type t = type; t != null && best == null; t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name).ToList();
                if (withValue)
                    best = candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
                if (best == null) best = candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (best == null && !withValue) best = candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].IsOptional);
            }
            methods[key] = best;
            return best;
        }

        /// <summary>Calls a parameterless message such as Awake or Update where the object has it.</summary>
        internal static object Call(Object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, null, false);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { Type.Missing });
            }
            catch (TargetInvocationException e)
            {
                // Unity logs an exception thrown by a message and goes on with the other scripts;
                // here it is rethrown to the host and ends the rest of the frame.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static bool Send(GameObject g, string name, object value, bool withValue, SendMessageOptions options)
        {
            bool any = false;
            if (g.activeInHierarchy)
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed) continue;
                    MethodInfo m = FindMethod(mb.GetType(), name, value, withValue);
                    if (m == null) continue;
                    any = true;
                    object r;
                    try
                    {
                        r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
                    }
                    catch (TargetInvocationException e)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                        throw;
                    }
                    if (r is IEnumerator e2) StartCoroutine(mb, e2);
                }
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
            return any;
        }

        // ---- Invoke ----

        class InvokeCall
        {
            public MonoBehaviour owner;
            public string name;
            public float time, rate;
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            invokes.Add(new InvokeCall { owner = owner, name = name, time = Time.time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string name) { invokes.RemoveAll(i => i.owner == owner && (name == null || i.name == name)); }

        static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.ToList())
            {
                if (!invokes.Contains(call) || call.time > Time.time + 1e-5f) continue;
                if (call.rate < 0) invokes.Remove(call);
                else call.time += Math.Max(call.rate, Time.fixedDeltaTime);
                if (call.owner.destroyed) { invokes.Remove(call); continue; }
                if (call.owner.gameObject.activeInHierarchy) Call(call.owner, call.name);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && which(c)).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || !coroutines.Contains(c)) continue;
                if (c.owner.destroyed) { c.done = true; coroutines.Remove(c); continue; }
                if (c.startFrame == Time.frameCount && !endOfFrame) continue;
                // WaitForFixedUpdate falls to the last case and resumes in the next Update pass,
                // while Unity resumes it right after a FixedUpdate step.
                object w = c.waitingFor;
                bool ready;
                if (w is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (w is WaitForSeconds ws) ready = Time.time >= ws.until - 1e-5f;
                else if (w is WaitForSecondsRealtime wr) ready = Time.unscaledTime >= wr.until - 1e-5f;
                else if (w is Coroutine inner) ready = inner.done;
                else if (w is CustomYieldInstruction cy) ready = !cy.keepWaiting;
                else if (w is AsyncOperation op) ready = op.isDone;
                else ready = true;
                if (ready) Step(c);
            }
        }

        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch
                {
                    c.done = true;
                    coroutines.Remove(c);
                    // An exception from a coroutine propagates out of Frame or StartCoroutine
                    // instead of being logged as in Unity.
                    throw;
                }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                if (y is WaitForSeconds ws) ws.until = Time.time + ws.seconds;
                if (y is WaitForSecondsRealtime wr) wr.until = Time.unscaledTime + wr.seconds;
                c.waitingFor = y;
                c.startFrame = Time.frameCount;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal int startFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal readonly float seconds;
        internal float until;
        public WaitForSecondsRealtime(float time) { seconds = time; }
        public override bool keepWaiting => Time.unscaledTime < until;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }
}
