// Stand-in for the Unity player's own loop, which scripts never see: the scene tree, the frame loop
// (Start, Update, coroutines, LateUpdate, end of frame, Destroy), the scenes that the host
// registers by name, and the blank placeholders that stand for objects and assets that the scenes
// and the project's serialized fields would hold. The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static (string name, AsyncOperation op, bool additive) pendingScene;
        static DateTime lastFrame;

        /// <summary>Seconds of game time per frame; 0 runs in real time.</summary>
        public static float FixedStep;
        public static string ActiveScene { get; internal set; } = "";

        /// <summary>Registers the builder of a scene: it creates the scene's objects.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Set when the game ends itself (Application.Quit): the host stops.</summary>
        public static bool QuitRequested;

        /// <summary>Clears the scene tree and every engine-wide state (between tests).</summary>
        public static void Reset()
        {
            QuitRequested = false;
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
            pendingScene = (null, null, false);
            ActiveScene = "";
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Random.InitState(Environment.TickCount);
            lastFrame = DateTime.UtcNow;
        }

        /// <summary>Loads a scene at once (what the host does for the first scene); an unknown name changes nothing.</summary>
        public static void LoadSceneNow(string name, bool additive = false)
        {
            pendingScene = (null, null, false);
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because no builder is registered for it");
                return;
            }
            if (!additive)
            {
                notInScene.Clear();
                foreach (GameObject go in roots.ToList()) if (!go.keptOnLoad) DestroyNow(go);
                ActiveScene = name;
            }
            // Roots made since the last load (blanks for what the code finds) are the active scene's.
            foreach (GameObject go in roots) if (go.scene == null) go.scene = ActiveScene;
            Run(build);
            foreach (GameObject go in roots) if (go.scene == null) go.scene = name;
        }

        internal static AsyncOperation RequestScene(string name, bool additive = false)
        {
            Console.WriteLine("Loading scene " + name);
            var op = new AsyncOperation();
            pendingScene = (name, op, additive);
            return op;
        }

        // An additive scene's objects go when it is unloaded.
        internal static void UnloadScene(string name)
        {
            foreach (GameObject go in roots.ToList()) if (go.scene == name && !go.keptOnLoad) DestroyNow(go);
        }

        /// <summary>Runs one frame; its length is the fixed step, or the real time since the last frame.</summary>
        public static void Frame()
        {
            DateTime now = DateTime.UtcNow;
            // Real-time frames are clamped to 0.1 s here, so a half-second stall moves the game
            // clock on by only 0.1. Unity caps deltaTime at Time.maximumDeltaTime, a third of a
            // second by default.
            float dt = FixedStep > 0 ? FixedStep : Mathf.Clamp((float)(now - lastFrame).TotalSeconds, 0.001f, 0.1f);
            lastFrame = now;
            Time.Advance(dt);

            if (pendingScene.name != null)
            {
                var (name, op, additive) = pendingScene;
                // A requested scene reports 0.9 and then, in the frame that allows activation,
                // loads whole and jumps to 1. Unity loads it in the background over frames, with
                // progress rising toward 0.9 before activation.
                op.progress = 0.9f;
                if (op.allowSceneActivation)
                {
                    LoadSceneNow(name, additive);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled && !mb.destroyed && !DestroyDue(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            // This loop has no FixedUpdate, physics or OnGUI step, so scripts' FixedUpdate and
            // OnGUI never run. Unity calls FixedUpdate at its fixed rate before Update, and OnGUI
            // after rendering.
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "Update");
            ResumeCoroutines(false);
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "LateUpdate");
            ResumeCoroutines(true);
            Input.EndFrame();
            foreach (var d in destroyQueue.ToList())
                if (d.at <= Time.time)
                {
                    destroyQueue.Remove(d);
                    if (!d.obj.destroyed) DestroyNow(d.obj);
                }
        }

        /// <summary>Runs frames for the given game seconds; in real time it sleeps between frames (60 a second).</summary>
        public static void RunFor(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f)
            {
                if (FixedStep <= 0) Thread.Sleep(16);
                else WaitForPendingIO();
                Frame();
            }
        }

        // With a fixed step, game time stands still while a web request is on its way, so that a
        // wait lets real replies arrive.
        static void WaitForPendingIO()
        {
            DateTime limit = DateTime.UtcNow.AddSeconds(30);
            while (coroutines.Any(c => (c.wait is Networking.UnityWebRequestAsyncOperation op && !op.isDone) || (c.wait is WWW w && !w.isDone)) && DateTime.UtcNow < limit) Thread.Sleep(2);
            Thread.Sleep(1);
        }

        /// <summary>Sends OnApplicationPause or OnApplicationQuit to every script.</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.destroyed && mb.isActiveAndEnabled) Call(mb, message, args);
        }

        // ---- lifecycle ----

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.gameObject.activeInHierarchy || !mb.awoken) return;
            if (mb.enabled) Activate(mb); else Deactivate(mb);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            foreach (GameObject g in Subtree(go).ToList())
            {
                if (g.destroyed) continue;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (now && g.activeInHierarchy) Activate(mb);
                    else if (!now)
                    {
                        Deactivate(mb);
                        StopCoroutines(mb, c => true);
                    }
                }
            }
        }

        public static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        public static IEnumerable<GameObject> AllGameObjects()
        {
            return roots.ToList().SelectMany(Subtree);
        }

        internal static IEnumerable<Object> AllObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in AllGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed && (includeInactive || !(c is Behaviour b) || b.enabled)) yield return c;
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        // Calls a message method (Awake, Start, Update, ...) if the script has one; a Start that
        // returns IEnumerator runs as a coroutine. Exceptions are logged and the frame goes on.
        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            Run(() =>
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args.Take(1).ToArray());
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            });
        }

        static void Run(Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add((obj, Time.time + t)); }

        // A script whose object was destroyed before its first frame (a duplicate destroying itself
        // in Awake) never starts.
        static bool DestroyDue(MonoBehaviour mb)
        {
            return destroyQueue.Any(d => d.at <= Time.time && (d.obj == mb || d.obj == mb.gameObject));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted"); return; }
            if (obj is GameObject go)
            {
                var all = Subtree(go).ToList();
                if (go.activeInHierarchy) { go.active = false; ActiveChanged(go, true); }
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToList()) DestroyComponent(c);
                foreach (GameObject g in all) g.destroyed = true;
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Deactivate(mb);
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved = false;
                Run(() => moved = top.MoveNext());
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.frame = Time.frameCount;
                co.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt - 1e-5f;
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            return co.frame < Time.frameCount;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
        }


        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null) return CopyAsset(original);
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            copy.inScene = true;
            roots.Add(copy);
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            foreach (GameObject g in Subtree(copy)) g.inScene = copy.inScene;
            if (source.active) copy.SetActive(true);
            return original is Component ? (Object)map[original] : copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, false) { active = false, tag = source.tag, layer = source.layer, blank = source.blank };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                if (c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = copy;
                copy.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.active = child.gameObject.active;
                cc.transform.parentTransform = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            foreach (Component c in copy.components.Skip(1)) ComponentAddedInactive(c);
            return copy;
        }

        static void ComponentAddedInactive(Component c) { if (c is MonoBehaviour mb) behaviours.Add(mb); }

        static Object CopyAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<object, object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // Copies what Unity serializes: every field of the engine's own components, and the public
        // fields of the project's; references into the copied tree point at the copy.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // UnityEvent fields keep what the new instance's constructor gave them. Unity
                    // serializes them and copies their persistent listeners onto the clone.
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    // A project type's private field marked [SerializeField] is skipped here,
                    // though Unity copies it along with the public ones.
                    if ((t == typeof(Transform) && f.Name == "parentTransform") || (!engineType && !f.IsPublic)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, engineType));
                }
            }
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
        }

        static object CopyValue(object v, Dictionary<object, object> map, bool shallow)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, false), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) nl.Add(CopyValue(x, map, false));
                return nl;
            }
            if (shallow) return v;
            if (t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null)
            {
                object n = Activator.CreateInstance(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (!f.IsInitOnly) f.SetValue(n, CopyValue(f.GetValue(v), map, false));
                return n;
            }
            return v;
        }

        // ---- placeholders ----

        static readonly Type[] assetTypes = { typeof(GameObject), typeof(Sprite), typeof(AudioClip), typeof(Material), typeof(Mesh), typeof(Texture2D), typeof(Texture), typeof(TextAsset), typeof(RuntimeAnimatorController) };

        internal static bool IsEngineComponent(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(MonoBehaviour) && type != typeof(Behaviour)
                && type != typeof(Component) && type.Assembly == typeof(Engine).Assembly && type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
        }

        internal static GameObject CreateBlank(string name, Transform parent, bool named = false)
        {
            bool inScene = parent == null || parent.gameObject.inScene;
            var go = new GameObject(name, inScene) { blank = true, named = named };
            if (parent != null)
            {
                if (inScene) roots.Remove(go);
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            return go;
        }

        /// <summary>A blank asset of the given type: a prefab GameObject (not in the scene), a sprite, a clip...</summary>
        public static Object Placeholder(Type type, string name)
        {
            Object o = type == typeof(GameObject) ? CreateBlank(name, null) : (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
            if (o is GameObject g && g.inScene) { roots.Remove(g); g.inScene = false; }
            o.name = name;
            return o;
        }

        /// <summary>The active object at a path ("A/B" anywhere, "/A/B" from a root), or null; creates nothing.</summary>
        public static GameObject FindActive(string path)
        {
            return Matching(path).Where(g => g.activeInHierarchy).OrderBy(g => g.named).FirstOrDefault();
        }

        static IEnumerable<GameObject> Matching(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            return AllGameObjects().Where(g => Matches(g, parts, parts.Length - 1, path.StartsWith("/")));
        }

        internal static GameObject Find(string path)
        {
            var matches = Matching(path).ToList();
            if (matches.Count > 0) return matches.Where(g => g.activeInHierarchy).OrderBy(g => g.named).FirstOrDefault();
            string[] parts = path.TrimStart('/').Split('/');
            // An object that the scripts make and name at run time is not in the scene: none yet.
            if (MadeAtRunTime(parts[parts.Length - 1]) || notInScene.Contains(parts[parts.Length - 1])) return null;
            // Nothing matches: the scene holds it, so it is made blank, under the longest existing part of the path.
            Transform at = null;
            int made = 0;
            // Suppose the path is "A/B/C". If A/B exists, k=2 finds B and only C is made under it.
            // If only A exists, k=1 finds it and B and C are made under it. If nothing exists, at
            // stays null and A is made with no parent. Unity's GameObject.Find gives null in all
            // three cases.
            for (int k = parts.Length - 1; k > 0 && at == null; k--)
            {
                GameObject prefix = AllGameObjects().Where(g => Matches(g, parts, k - 1, path.StartsWith("/"))).OrderByDescending(g => g.activeInHierarchy).ThenBy(g => g.named).FirstOrDefault();
                if (prefix != null) { at = prefix.transform; made = k; }
            }
            for (int i = made; i < parts.Length; i++) at = CreateBlank(parts[i], at, true).transform;
            return at.gameObject.activeInHierarchy ? at.gameObject : null;
        }

        static HashSet<string> runTimeNames;
        static readonly HashSet<string> notInScene = new HashSet<string>();

        /// <summary>Host: objects of other scenes, which the scripts look for to tell which scene they are in; this scene lacks them.</summary>
        public static void NotInScene(params string[] names) { notInScene.UnionWith(names); }

        // Instantiate's copies, and the names that the scripts give objects (a string constant set as
        // an Object's name in their code), are made at run time.
        static bool MadeAtRunTime(string name)
        {
            if (name.EndsWith("(Clone)")) return true;
            if (runTimeNames == null)
            {
                runTimeNames = new HashSet<string>();
                MethodInfo setName = typeof(Object).GetProperty("name").SetMethod;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == typeof(Object).Assembly.GetName().Name)))
                    foreach (Type t in a.GetTypes())
                        foreach (MethodBase m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            byte[] il = m.GetMethodBody()?.GetILAsByteArray();
                            // ldstr "name" followed by call or callvirt Object.set_name
                            for (int i = 0; il != null && i + 10 <= il.Length; i++)
                                if (il[i] == 0x72 && (il[i + 5] == 0x6F || il[i + 5] == 0x28))
                                    try
                                    {
                                        if (m.Module.ResolveMethod(BitConverter.ToInt32(il, i + 6)) == setName)
                                            runTimeNames.Add(m.Module.ResolveString(BitConverter.ToInt32(il, i + 1)));
                                    }
                                    catch (Exception) { }
                        }
            }
            return runTimeNames.Contains(name);
        }

        static bool Matches(GameObject g, string[] parts, int last, bool absolute)
        {
            Transform t = g.transform;
            for (int i = last; i >= 0; i--, t = t.parentTransform)
                if (t == null || t.name != parts[i]) return false;
            return !absolute || t == null;
        }

        /// <summary>
        /// Places a project component as a scene would: on the object at the path (made blank when
        /// missing), with its serialized fields set by setup and the rest as Unity leaves them after
        /// loading (strings empty, arrays and lists empty, [Serializable] classes made, assets and
        /// engine components blank), before its Awake.
        /// </summary>
        public static T Place<T>(string path, Action<T> setup = null) where T : Component
        {
            return Place(Find(path) ?? throw new InvalidOperationException(path + " is inactive"), setup);
        }

        /// <summary>Places a project component on the given object (a scene's own copy of an object that another scene kept).</summary>
        public static T Place<T>(GameObject go, Action<T> setup = null) where T : Component
        {
            bool active = go.active;
            go.active = false;
            T c = go.AddComponent<T>();
            setup?.Invoke(c);
            FillSerializedFields(c);
            go.active = active;
            if (active) { go.active = false; go.SetActive(true); }
            return c;
        }

        static void FillSerializedFields(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields marked [SerializeField] are left untouched here, whereas
                    // Unity fills them after loading just like the public ones.
                    if (!f.IsPublic || f.IsNotSerialized || f.IsInitOnly || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    object v = null;
                    // Unity leaves an unassigned asset or component reference null. Here each such
                    // field still null after setup gets something instead: a blank asset, or, for
                    // an engine component, what GetComponent finds on a child named after the
                    // field, which is made if missing.
                    if (ft == typeof(string)) v = "";
                    else if (assetTypes.Contains(ft)) v = Placeholder(ft, f.Name);
                    else if (IsEngineComponent(ft)) v = c.transform.Find(f.Name).GetComponent(ft);
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) v = Activator.CreateInstance(ft);
                    if (v != null) f.SetValue(c, v);
                }
        }
    }
}
