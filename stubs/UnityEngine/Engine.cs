// Stand-in for the engine's runtime (not an engine API): the object list, the frame loop, messages by
// name, coroutines, Instantiate/Destroy and scene loading. The host program (example/, tests) calls
// Reset, LoadScene and Step, and sets the input state; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static int lastId;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
        static string pendingLevel;
        static bool loadedOutsideFrame; // a LoadLevel made outside a frame: OnLevelWasLoaded at the next Step
        internal static bool inFrame;
        internal static int frameCount;
        static float fixedAccum;

        /// <summary>Builds the objects of the named scene; called by LoadScene and Application.LoadLevel.</summary>
        public static Action<string> sceneBuilder;
        /// <summary>Scene names in build order (Application.LoadLevel(int), loadedLevel).</summary>
        public static readonly List<string> scenes = new List<string>();
        /// <summary>Debug.Log lines and script exceptions; echoed to the console when echo is set.</summary>
        public static readonly List<string> log = new List<string>();
        public static readonly List<Exception> errors = new List<Exception>();
        public static bool echo;
        public static bool quit;
        public static float fixedDeltaTime = 0.02f;

        /// <summary>Empties the world and starts over with PlayerPrefs and data kept in the given folder.</summary>
        public static void Reset(string dataFolder, int seed = 1)
        {
            foreach (GameObject go in objects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); routines.Clear(); destroyQueue.Clear(); log.Clear(); errors.Clear(); scenes.Clear();
            pendingLevel = null; loadedOutsideFrame = false; inFrame = false; quit = false; frameCount = 0; fixedAccum = 0; sceneBuilder = null;
            Time.time = 0; Time.realTime = 0; Time.timeScale = 1; Time.deltaTime = 0;
            Input.Clear();
            Random.rng = new System.Random(seed);
            PlayerPrefs.Flush();
            Application.Reset(dataFolder);
            PlayerPrefs.Load();
            AudioListener.volume = 1; AudioListener.pause = false;
        }

        /// <summary>Loads a scene now (outside a frame); its scripts wake on the next Step.</summary>
        public static void LoadScene(string name) { pendingLevel = name; Load(); }

        /// <summary>Marks an object built by the host as a prefab: inactive, and its clones active.</summary>
        public static GameObject Prefab(GameObject go) { go.prefab = true; go.SetActive(false); return go; }

        public static void SetButton(string name, bool held) { if (held) Input.held.Add(name); else Input.held.Remove(name); }
        public static void SetKey(KeyCode key, bool held) { SetButton(key.ToString(), held); }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        public static void SetMouse(Vector3 screenPosition) { Input.mouse = screenPosition; }

        /// <summary>Runs frames of dt seconds for the given time.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f && !quit; t += dt) Step(dt);
        }

        /// <summary>One frame: wake, Start, fixed steps with physics, Update, coroutines, LateUpdate, end of frame.</summary>
        public static void Step(float dt)
        {
            inFrame = true;
            frameCount++;
            Time.realTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            WakeAll();
            if (loadedOutsideFrame)
            {
                loadedOutsideFrame = false;
                foreach (MonoBehaviour b in Behaviours())
                    if (b.onEnableSent) Call(b, "OnLevelWasLoaded", new object[] { Application.loadedLevel });
            }
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.onEnableSent && !b.destroyed) { b.started = true; Call(b, "Start", null); }
            fixedAccum += dt * Time.timeScale;
            while (fixedAccum >= fixedDeltaTime - 1e-5f)
            {
                fixedAccum -= fixedDeltaTime;
                Time.deltaTime = fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(fixedDeltaTime);
            }
            Time.deltaTime = dt * Time.timeScale;
            Broadcast("Update");
            Tick(false);
            Broadcast("LateUpdate");
            Tick(true);
            FlushDestroys();
            if (pendingLevel != null)
            {
                Load();
                WakeAll();
                foreach (MonoBehaviour b in Behaviours())
                    if (b.onEnableSent) Call(b, "OnLevelWasLoaded", new object[] { Application.loadedLevel });
                FlushDestroys();
            }
            Input.EndFrame();
            PlayerPrefs.Flush();
            inFrame = false;
        }

        internal static void RequestLevel(string name) { pendingLevel = name; if (!inFrame) { Load(); loadedOutsideFrame = true; } }

        static void Load()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyNow(go);
            if (!scenes.Contains(name)) scenes.Add(name);
            Application.loadedLevelName = name;
            Application.loadedLevel = scenes.IndexOf(name);
            // the scene's objects wake together once all are built, as when a scene file is loaded
            bool was = inFrame;
            inFrame = false;
            if (sceneBuilder != null) sceneBuilder(name);
            inFrame = was;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed)
                    foreach (Component c in go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.onEnableSent && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, message, null);
        }

        // Awake for each script whose object is active, then OnEnable/OnDisable as enabled and activity say.
        static void Sync(GameObject go)
        {
            List<Behaviour> list = new List<Behaviour>();
            Gather(go, list);
            foreach (Behaviour b in list)
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake", null); }
            foreach (Behaviour b in list)
            {
                bool live = !b.destroyed && b.isEnabled && b.awoken && b.gameObject.activeInHierarchy;
                if (live == b.onEnableSent) continue;
                b.onEnableSent = live;
                Call(b, live ? "OnEnable" : "OnDisable", null);
            }
        }
        static void Gather(GameObject go, List<Behaviour> list)
        {
            foreach (Component c in go.components.ToArray()) if (c is Behaviour) list.Add((Behaviour)c);
            foreach (Transform t in go.transform.children.ToArray()) Gather(t.gameObject, list);
        }
        static void WakeAll() { foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null && !go.destroyed) Sync(go); }

        internal static void Changed(GameObject go) { if (inFrame) Sync(go); }
        internal static void Added(Component c) { if (inFrame) Sync(c.gameObject); }

        // ---- messages ----
        static MethodInfo[] Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo[] found;
            if (methods.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            methods[key] = found = list.ToArray();
            return found;
        }

        /// <summary>Calls the named method on one script as the engine would, starting it as a coroutine if it returns IEnumerator.</summary>
        internal static bool Call(Behaviour b, string name, object[] args)
        {
            MethodInfo[] ms = Find(b.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo m = Array.Find(ms, x => x.GetParameters().Length == (args == null ? 0 : args.Length)) ?? Array.Find(ms, x => x.GetParameters().Length == 0);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
                if (r is IEnumerator && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, (IEnumerator)r);
            }
            catch (TargetInvocationException e) { Error(e.InnerException, b.GetType().Name + "." + name); }
            return true;
        }

        /// <summary>SendMessage: every script of an active object that has the method receives it, enabled or not.</summary>
        public static void Send(GameObject go, string name, params object[] args)
        {
            if (!go || !go.activeInHierarchy) return;
            // A message that no script implements is dropped silently here; Unity's SendMessage,
            // whose default option requires a receiver, logs an error in that case.
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Call((MonoBehaviour)c, name, args.Length == 0 ? null : args);
        }

        internal static void Error(Exception e, string where)
        {
            errors.Add(e);
            Log("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message + " " + FirstFrame(e));
        }
        static string FirstFrame(Exception e)
        {
            string s = e.StackTrace ?? "";
            int i = s.IndexOf(" in ");
            return i < 0 ? "" : s.Substring(i, Math.Min(s.Length - i, s.IndexOf('\n', i) < 0 ? s.Length - i : s.IndexOf('\n', i) - i)).Trim();
        }
        internal static void Log(string line)
        {
            log.Add(line);
            if (log.Count > 5000) log.RemoveRange(0, 1000);
            if (echo) Console.WriteLine(line);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy) { Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); return null; }
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            routines.Add(co);
            Advance(co);
            return co;
        }
        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Error(e, co.owner.GetType().Name + " coroutine"); break; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                co.wait = y;
                co.frame = frameCount;
                if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
            co.done = true;
        }
        static void Tick(bool endOfFrame)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                object w = co.wait;
                bool ready = endOfFrame ? w is WaitForEndOfFrame
                    : w is WaitForEndOfFrame ? false
                    : w is WaitForSeconds ? Time.time >= co.resumeAt - 1e-5f
                    : w is Coroutine ? ((Coroutine)w).done
                    : co.frame < frameCount;
                if (ready) Advance(co);
            }
            routines.RemoveAll(c => c.done);
        }

        // ---- destroy ----
        internal static void Destroy(Object obj)
        {
            if (!obj || obj.destroyPending) return;
            obj.destroyPending = true;
            destroyQueue.Add(obj);
            if (!inFrame) FlushDestroys();
        }
        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject) DestroyNow((GameObject)o);
                else
                {
                    Component c = (Component)o;
                    Behaviour b = c as Behaviour;
                    if (b != null && b.onEnableSent) { b.onEnableSent = false; Call(b, "OnDisable", null); }
                    if (b != null && b.awoken) Call(b, "OnDestroy", null);
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
        }
        static void DestroyNow(GameObject go)
        {
            List<Behaviour> list = new List<Behaviour>();
            Gather(go, list);
            foreach (Behaviour b in list) if (b.onEnableSent) { b.onEnableSent = false; Call(b, "OnDisable", null); }
            foreach (Behaviour b in list) if (b.awoken) Call(b, "OnDestroy", null);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            Kill(go);
        }
        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
            foreach (Transform t in go.transform.children.ToArray()) Kill(t.gameObject);
        }

        // ---- instantiate ----
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(src, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            clone.name = src.name + "(Clone)";
            if (src.prefab) clone.selfActive = true;
            clone.transform.position = position ?? src.transform.position;
            clone.transform.rotation = rotation ?? src.transform.rotation;
            Changed(clone);
            return map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag, selfActive = src.selfActive };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPos = src.transform.localPos;
            go.transform.localRot = src.transform.localRot;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                if (c is Behaviour) ((Behaviour)n).isEnabled = ((Behaviour)c).isEnabled;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform t in src.transform.children)
            {
                GameObject child = CloneTree(t.gameObject, map);
                child.transform.parentT = go.transform;
                go.transform.children.Add(child.transform);
            }
            return go;
        }
        // As the engine's serializer does, a script's serialized fields of a plain serializable class,
        // an array or a list are never null.
        internal static void Serialized(object o)
        {
            if (o.GetType().Assembly == typeof(Engine).Assembly) return;
            // Only public fields are filled here; Unity also fills a null private field marked
            // [SerializeField] of such a type, which stays null in this stub.
            for (Type t = o.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (f.IsNotSerialized || f.IsInitOnly || f.GetValue(o) != null) continue;
                    if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (ft.IsClass && ft.IsSerializable && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object v = Activator.CreateInstance(ft);
                        f.SetValue(o, v);
                        Serialized(v);
                    }
                }
        }

        // The engine copies what it serializes: a script's public fields (not [NonSerialized]); the
        // stand-ins' own components are copied whole.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only public fields of scripts are copied; a private field marked
                    // [SerializeField], which Unity's clone keeps, gets here whatever value the
                    // new instance's constructor or initializer gives it.
                    if (t.Assembly != engine && (!f.IsPublic || f.IsNotSerialized)) continue;
                    if (f.IsInitOnly) continue;
                    f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
                }
        }
        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object) { Object o; return map.TryGetValue((Object)v, out o) ? o : v; }
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(CloneValue(a.GetValue(i), map, depth), i);
                return a;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) list.Add(CloneValue(e, map, depth));
                return list;
            }
            if (t.IsClass && t.IsSerializable && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Engine).Assembly && depth < 8 && !(v is Delegate))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, CloneValue(f.GetValue(v), map, depth + 1));
                return copy;
            }
            // Value types and strings are copied correctly by this return, but a reference of any
            // other kind, such as a Dictionary, is passed on unchanged, so the original and the
            // clone share one object; Unity does not serialize a Dictionary, and its clone would
            // keep its own initial value.
            return v;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal float resumeAt;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
