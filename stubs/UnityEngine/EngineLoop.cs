// The engine's part of the stand-in: the scene's objects, the MonoBehaviour life cycle, coroutines,
// Invoke, Destroy and Instantiate, pumped a frame at a time by the host and the tests (not a Unity type).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>The fixed time step of one frame, in seconds.</summary>
        public static float FrameTime = 1f / 60f;
        /// <summary>Builds the scene of that build index into the empty scene (set by the host and the tests).</summary>
        public static Action<int> SceneBuilder;
        /// <summary>Where Debug output goes.</summary>
        public static TextWriter Log = Console.Error;
        /// <summary>Exceptions the game's code threw inside messages and coroutines (Unity logs and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>Errors logged through Debug.LogError and LogException.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested;
        public static int ActiveSceneIndex { get; private set; }

        internal static readonly List<GameObject> SceneObjects = new List<GameObject>();
        internal static bool s_creatingAsset;
        internal static float s_levelLoadTime;
        private static readonly List<Action> s_nextFrame = new List<Action>();
        private static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> s_serializedFields = new Dictionary<Type, FieldInfo[]>();
        private static int? s_pendingScene;
        private static int s_fillDepth;
        private const int c_maxFillDepth = 3;

        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
            public bool cancelled;
        }

        #region Frame pump
        /// <summary>Runs one frame: Start, Invoke, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, end of frame, Destroy.</summary>
        public static void Frame()
        {
            // Each frame adds exactly FrameTime to the clock, however much real time passed,
            // whereas Unity's deltaTime follows the real length of the frame.
            Time.Advance(FrameTime);
            Input.BeginFrame();
            RunNextFrameActions();
            RunStarts();
            RunInvokes();
            // FixedUpdate runs once for every frame here; Unity runs it zero or more times a frame
            // to keep pace with its own fixed time step.
            RunMessage("FixedUpdate");
            RunMessage("Update");
            RunCoroutines(false);
            RunMessage("LateUpdate");
            // OnGUI is called once a frame here; Unity calls it once for each GUI event, at least
            // once for layout and once for repaint.
            RunMessage("OnGUI");
            RunCoroutines(true);
            RunDestroys();
            s_behaviours.RemoveAll(b => b.m_destroyed);
            s_coroutines.RemoveAll(c => c.m_done);
            s_invokes.RemoveAll(i => i.cancelled);
            if (s_pendingScene.HasValue) LoadPendingScene();
        }

        public static void Frames(int p_count)
        {
            for (int i = 0; i < p_count; i++) Frame();
        }

        /// <summary>Pumps frames until the condition holds (true) or the frames run out (false). While
        /// a web request is waited on, each frame also lasts its time step in real time, as on a
        /// device; otherwise frames run at once.</summary>
        public static bool RunUntil(Func<bool> p_condition, int p_maxFrames)
        {
            for (int i = 0; i < p_maxFrames; i++)
            {
                if (p_condition()) return true;
                if (WWW.s_pending > 0) System.Threading.Thread.Sleep((int)(FrameTime * 1000f));
                Frame();
            }
            return p_condition();
        }

        /// <summary>Runs the action at the start of the next frame (the engine's own deferred work).</summary>
        internal static void NextFrame(Action p_action) { s_nextFrame.Add(p_action); }

        private static void RunNextFrameActions()
        {
            Action[] actions = s_nextFrame.ToArray();
            s_nextFrame.Clear();
            foreach (Action action in actions)
            {
                try { action(); }
                catch (Exception e) { ReportException(e); }
            }
        }

        /// <summary>Loads the scene of that index (SceneManager.LoadScene), at the end of the frame.</summary>
        public static void LoadScene(int p_index) { s_pendingScene = p_index; }

        /// <summary>Builds scene p_index at once into an empty world (the host's and the tests' start).</summary>
        public static void Boot(int p_index)
        {
            Reset();
            s_pendingScene = p_index;
            LoadPendingScene();
        }

        /// <summary>Destroys every object and clears the clock, the queues and the logs.</summary>
        public static void Reset()
        {
            foreach (GameObject go in SceneObjects.ToArray())
                if (go.transform.m_parent == null) DestroyGameObject(go);
            SceneObjects.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroyQueue.Clear();
            s_nextFrame.Clear();
            Exceptions.Clear();
            Errors.Clear();
            s_pendingScene = null;
            QuitRequested = false;
            Time.Reset();
            s_levelLoadTime = 0f;
            Input.Reset();
        }

        /// <summary>Sends OnApplicationFocus and OnApplicationPause to every live behaviour.</summary>
        public static void SetFocus(bool p_focus)
        {
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (b.m_destroyed || !b.m_awoken) continue;
                Call(b, "OnApplicationFocus", p_focus);
                Call(b, "OnApplicationPause", !p_focus);
            }
        }

        /// <summary>Sends OnApplicationQuit to every live behaviour.</summary>
        public static void Quit()
        {
            foreach (Behaviour b in s_behaviours.ToArray())
                if (!b.m_destroyed && b.m_awoken) Call(b, "OnApplicationQuit");
        }

        private static void LoadPendingScene()
        {
            int index = s_pendingScene.Value;
            s_pendingScene = null;
            foreach (GameObject go in SceneObjects.ToArray())
                if (!go.m_destroyed && go.transform.m_parent == null && !go.m_dontDestroyOnLoad) DestroyGameObject(go);
            ActiveSceneIndex = index;
            s_levelLoadTime = Time.time;
            SceneBuilder?.Invoke(index);
        }
        #endregion

        #region Life cycle
        internal static void ComponentAdded(Component p_component)
        {
            if (p_component is Behaviour behaviour && !p_component.gameObject.m_isAsset) s_behaviours.Add(behaviour);
            FillPlaceholders(p_component);
            ApplyPrefabData(p_component);
            if (p_component is Behaviour b && p_component.gameObject.activeInHierarchy) AwakeAndEnable(b);
        }

        private static void AwakeAndEnable(Behaviour p_behaviour)
        {
            if (!p_behaviour.m_awoken)
            {
                p_behaviour.m_awoken = true;
                Call(p_behaviour, "Awake");
            }
            if (p_behaviour.m_enabled && !p_behaviour.m_onEnableCalled && !p_behaviour.m_destroyed && p_behaviour.gameObject.activeInHierarchy)
            {
                p_behaviour.m_onEnableCalled = true;
                Call(p_behaviour, "OnEnable");
            }
        }

        private static void Disable(Behaviour p_behaviour)
        {
            if (!p_behaviour.m_onEnableCalled) return;
            p_behaviour.m_onEnableCalled = false;
            Call(p_behaviour, "OnDisable");
        }

        internal static void ActiveChanged(GameObject p_go, bool p_wasActive)
        {
            bool now = p_go.activeInHierarchy;
            if (now == p_wasActive) return;
            if (now) Activate(p_go);
            else Deactivate(p_go);
        }

        private static void Activate(GameObject p_go)
        {
            foreach (Component component in p_go.m_components.ToArray())
                if (component is Behaviour b && !b.m_destroyed && p_go.activeInHierarchy) AwakeAndEnable(b);
            foreach (Transform child in p_go.transform.m_children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        private static void Deactivate(GameObject p_go)
        {
            foreach (Component component in p_go.m_components.ToArray())
            {
                if (!(component is Behaviour b)) continue;
                Disable(b);
                if (b is MonoBehaviour mb) StopAllCoroutines(mb);
            }
            foreach (Transform child in p_go.transform.m_children.ToArray())
                if (child.gameObject.m_activeSelf) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour p_behaviour)
        {
            if (!p_behaviour.m_awoken || p_behaviour.gameObject == null || !p_behaviour.gameObject.activeInHierarchy) return;
            if (p_behaviour.m_enabled) AwakeAndEnable(p_behaviour);
            else Disable(p_behaviour);
        }

        private static void RunStarts()
        {
            for (int i = 0; i < s_behaviours.Count; i++)
            {
                Behaviour b = s_behaviours[i];
                if (b.m_started || !b.m_awoken || !b.m_enabled || b.m_destroyed || !b.gameObject.activeInHierarchy) continue;
                b.m_started = true;
                object result = Call(b, "Start");
                if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine, null);
            }
        }

        private static void RunMessage(string p_message)
        {
            int count = s_behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                Behaviour b = s_behaviours[i];
                if (b.m_started && b.m_enabled && !b.m_destroyed && b.gameObject.activeInHierarchy) Call(b, p_message);
            }
        }

        /// <summary>Calls the message method of that name on the behaviour, if its type has one.</summary>
        internal static object Call(Behaviour p_behaviour, string p_message, params object[] p_args)
        {
            MethodInfo method = FindMessage(p_behaviour.GetType(), p_message);
            if (method == null) return null;
            int count = method.GetParameters().Length;
            return Invoke(method, p_behaviour, count == 0 ? null : p_args.Take(count).ToArray());
        }

        internal static void SendMessage(MonoBehaviour p_behaviour, string p_method, object p_value)
        {
            MethodInfo method = FindMethod(p_behaviour.GetType(), p_method);
            if (method == null) return;
            // A method that is not found is skipped silently here; Unity's SendMessage, whose
            // default option requires a receiver, logs an error instead.
            Invoke(method, p_behaviour, method.GetParameters().Length == 0 ? null : new[] { p_value });
        }

        private static object Invoke(MethodInfo p_method, object p_target, object[] p_args)
        {
            try
            {
                return p_method.Invoke(p_target, p_args);
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void ReportException(Exception p_exception)
        {
            Exceptions.Add(p_exception);
            Debug.LogException(p_exception);
        }

        private static MethodInfo FindMessage(Type p_type, string p_name)
        {
            string key = p_type.FullName + ":" + p_name;
            if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
            found = null;
            for (Type t = p_type; t != null && t.Assembly != typeof(EngineLoop).Assembly && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == p_name && !m.IsGenericMethodDefinition);
            s_methods[key] = found;
            return found;
        }

        /// <summary>The instance method of that name on the type or its bases (Invoke, SendMessage, StartCoroutine(string)).</summary>
        internal static MethodInfo FindMethod(Type p_type, string p_name, int p_maxParameters = 1)
        {
            for (Type t = p_type; t != null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == p_name && m.GetParameters().Length <= p_maxParameters);
                if (method != null) return method;
            }
            return null;
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour p_owner, IEnumerator p_routine, string p_methodName)
        {
            var coroutine = new Coroutine { m_owner = p_owner, m_root = p_routine, m_methodName = p_methodName };
            coroutine.m_stack.Push(p_routine);
            s_coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        private static void Advance(Coroutine p_coroutine)
        {
            while (!p_coroutine.m_done)
            {
                if (p_coroutine.m_stack.Count == 0)
                {
                    p_coroutine.m_done = true;
                    return;
                }
                IEnumerator top = p_coroutine.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    ReportException(e);
                    p_coroutine.m_done = true;
                    return;
                }
                if (p_coroutine.m_done) return;
                if (!moved)
                {
                    p_coroutine.m_stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    p_coroutine.m_stack.Push(nested);
                    continue;
                }
                p_coroutine.m_wait = current;
                p_coroutine.m_yieldFrame = Time.frameCount;
                if (current is WaitForSeconds wait) p_coroutine.m_resumeAt = Time.time + wait.m_seconds;
                return;
            }
        }

        private static bool Ready(Coroutine p_coroutine, bool p_endOfFrame)
        {
            object wait = p_coroutine.m_wait;
            if (wait is WaitForEndOfFrame) return p_endOfFrame;
            if (p_endOfFrame || p_coroutine.m_yieldFrame >= Time.frameCount) return false;
            switch (wait)
            {
                case WaitForSeconds _: return Time.time >= p_coroutine.m_resumeAt;
                case Coroutine other: return other.m_done;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case AsyncOperation operation: return operation.isDone;
                // WaitForFixedUpdate has no case of its own, so it falls here with yield null and
                // resumes after Update; Unity resumes a WaitForFixedUpdate after the physics step,
                // before Update.
                default: return true;
            }
        }

        private static void RunCoroutines(bool p_endOfFrame)
        {
            int count = s_coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine coroutine = s_coroutines[i];
                if (coroutine.m_done) continue;
                if (coroutine.m_owner.m_destroyed)
                {
                    coroutine.m_done = true;
                    continue;
                }
                bool ready;
                try
                {
                    ready = Ready(coroutine, p_endOfFrame);
                }
                catch (Exception e)
                {
                    ReportException(e);
                    coroutine.m_done = true;
                    continue;
                }
                if (ready) Advance(coroutine);
            }
        }

        internal static void StopCoroutine(MonoBehaviour p_owner, object p_key)
        {
            foreach (Coroutine coroutine in s_coroutines)
            {
                if (coroutine.m_owner != p_owner && !ReferenceEquals(coroutine.m_owner, p_owner)) continue;
                if (ReferenceEquals(coroutine, p_key) || ReferenceEquals(coroutine.m_root, p_key)
                    || (p_key is string name && coroutine.m_methodName == name))
                    coroutine.m_done = true;
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour p_owner)
        {
            foreach (Coroutine coroutine in s_coroutines)
                if (ReferenceEquals(coroutine.m_owner, p_owner)) coroutine.m_done = true;
        }
        #endregion

        #region Invoke
        internal static void AddInvoke(MonoBehaviour p_owner, string p_method, float p_time, float p_repeat)
        {
            s_invokes.Add(new InvokeEntry { owner = p_owner, method = p_method, time = Time.time + p_time, repeat = p_repeat });
        }

        internal static void CancelInvoke(MonoBehaviour p_owner, string p_method)
        {
            foreach (InvokeEntry entry in s_invokes)
                if (ReferenceEquals(entry.owner, p_owner) && (p_method == null || entry.method == p_method)) entry.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour p_owner, string p_method)
        {
            return s_invokes.Any(e => !e.cancelled && ReferenceEquals(e.owner, p_owner) && (p_method == null || e.method == p_method));
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in s_invokes.ToArray())
            {
                if (entry.cancelled || entry.time > Time.time) continue;
                if (entry.owner.m_destroyed)
                {
                    entry.cancelled = true;
                    continue;
                }
                if (entry.repeat > 0f) entry.time += entry.repeat;
                else entry.cancelled = true;
                MethodInfo method = FindMethod(entry.owner.GetType(), entry.method, 0);
                if (method == null) Debug.LogError("Trying to Invoke method: " + entry.owner.GetType().Name + "." + entry.method + " couldn't be called.");
                else Invoke(method, entry.owner, null);
            }
        }
        #endregion

        #region Destroy
        internal static void ScheduleDestroy(Object p_object, float p_delay)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(p_object, Time.time + p_delay));
        }

        private static void RunDestroys()
        {
            var due = s_destroyQueue.Where(e => e.Value <= Time.time).ToList();
            s_destroyQueue.RemoveAll(e => e.Value <= Time.time);
            foreach (KeyValuePair<Object, float> entry in due) DestroyNow(entry.Key);
        }

        internal static void DestroyNow(Object p_object)
        {
            if (p_object.m_destroyed) return;
            if (p_object is GameObject go) DestroyGameObject(go);
            else if (p_object is Transform) Debug.LogError("Can't destroy Transform component of '" + p_object.name + "'.");
            else if (p_object is Component component) DestroyComponent(component);
            else p_object.m_destroyed = true;
        }

        private static void DestroyGameObject(GameObject p_go)
        {
            if (p_go.m_destroyed) return;
            if (p_go.activeInHierarchy) Deactivate(p_go);
            foreach (Transform child in p_go.transform.m_children.ToArray()) DestroyGameObject(child.gameObject);
            foreach (Component component in p_go.m_components.ToArray())
            {
                if (component is Behaviour b && b.m_awoken) Call(b, "OnDestroy");
                ForgetComponent(component);
            }
            Transform parent = p_go.transform.m_parent;
            if (parent != null) parent.m_children.Remove(p_go.transform);
            SceneObjects.Remove(p_go);
            p_go.m_destroyed = true;
        }

        private static void DestroyComponent(Component p_component)
        {
            if (p_component is Behaviour b)
            {
                Disable(b);
                if (b.m_awoken) Call(b, "OnDestroy");
            }
            p_component.gameObject.m_components.Remove(p_component);
            ForgetComponent(p_component);
        }

        private static void ForgetComponent(Component p_component)
        {
            p_component.m_destroyed = true;
            if (p_component is MonoBehaviour mb)
            {
                StopAllCoroutines(mb);
                CancelInvoke(mb, null);
            }
        }
        #endregion

        #region Serialized references and Instantiate
        /// <summary>The fields Unity would serialize: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
        internal static FieldInfo[] SerializedFields(Type p_type)
        {
            if (s_serializedFields.TryGetValue(p_type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            bool isStandIn = p_type.Assembly == typeof(EngineLoop).Assembly;
            for (Type t = p_type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsNotSerialized) continue;
                    if (isStandIn || (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField), true)))) list.Add(field);
                }
            }
            fields = list.ToArray();
            s_serializedFields[p_type] = fields;
            return fields;
        }

        /// <summary>What a scene or prefab would have filled in, for each null serialized field of the
        /// game's own component: a blank placeholder for an engine-object reference (a child object
        /// holding the component), an empty array or list, a new serializable object.</summary>
        internal static void FillPlaceholders(object p_target, GameObject p_owner = null)
        {
            Type type = p_target.GetType();
            if (type.Assembly == typeof(EngineLoop).Assembly || s_fillDepth >= c_maxFillDepth) return;
            GameObject owner = (p_target as Component)?.gameObject ?? p_owner;
            s_fillDepth++;
            try
            {
                foreach (FieldInfo field in SerializedFields(type))
                {
                    if (!ReferenceEquals(field.GetValue(p_target), null)) continue;
                    Type fieldType = field.FieldType;
                    if (typeof(Object).IsAssignableFrom(fieldType))
                    {
                        // Unity leaves an unassigned object reference null; here it gets a blank
                        // placeholder, so code reading such a field finds an object rather than a
                        // missing reference.
                        Object placeholder = Placeholder(fieldType, field.Name, owner);
                        if (!ReferenceEquals(placeholder, null)) field.SetValue(p_target, placeholder);
                    }
                    else if (fieldType.IsArray && fieldType.GetArrayRank() == 1)
                        field.SetValue(p_target, Array.CreateInstance(fieldType.GetElementType(), 0));
                    else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
                        field.SetValue(p_target, Activator.CreateInstance(fieldType));
                    else if (fieldType.IsClass && fieldType.IsSerializable && fieldType != typeof(string) && !fieldType.IsAbstract
                             && !typeof(Delegate).IsAssignableFrom(fieldType) && fieldType.GetConstructor(Type.EmptyTypes) != null)
                        field.SetValue(p_target, Activator.CreateInstance(fieldType));
                }
            }
            finally
            {
                s_fillDepth--;
            }
        }

        /// <summary>What the prefab of a game component holds that no code sets: the data asset
        /// Resources/Prefabs/&lt;class name&gt;.json of the component's class or of a base class (the
        /// base's first) lists the components the prefab's object also holds ("$add") and serialized
        /// field values (those of a generic base class in its subclass's file). For an array or list
        /// of engine objects, a number is how many blank placeholders it holds, and an array gives
        /// one placeholder an element; for a reference
        /// or an element, an object {"$name": ..., "$add": [...], "$active": false, field: value ...}
        /// names its placeholder's object, adds those components to it, sets whether it starts
        /// active and sets the placeholder component's own serialized fields; an element's
        /// "$parent" names the field holding the object it sits under, or a child row;
        /// "$children" (there or at the top) lists child objects made under it, each in the same form; in an array, a name
        /// is the object of that name already made for an earlier field, and elements of a
        /// serializable class give their own fields; "$prefab": true makes a referenced object a prefab
        /// (an asset outside the scene, as a pool's item prefab).</summary>
        private static void ApplyPrefabData(Component p_component)
        {
            var types = new List<Type>();
            for (Type t = p_component.GetType(); t != null && t.Assembly != typeof(EngineLoop).Assembly; t = t.BaseType) types.Insert(0, t);
            foreach (Type type in types)
            {
                string file = Path.Combine(Resources.Root, "Prefabs", type.Name.Split('`')[0] + ".json");
                if (File.Exists(file)) ApplyValues(p_component, p_component.gameObject, Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file)), type, file);
            }
        }

        private static void ApplyValues(object p_component, GameObject p_holder, Newtonsoft.Json.Linq.JObject p_data, Type p_declaring, string p_file, Component p_owner = null)
        {
            Component owner = p_owner ?? p_component as Component;
            foreach (Newtonsoft.Json.Linq.JProperty value in p_data.Properties())
            {
                if (value.Name == "$add")
                {
                    AddComponents(p_holder, value.Value, p_file);
                    continue;
                }
                if (value.Name == "$children")
                {
                    AddChildren(p_holder, value.Value, p_file, owner);
                    continue;
                }
                if (value.Name.StartsWith("$")) continue;
                FieldInfo field = SerializedFields(p_component.GetType()).FirstOrDefault(f => f.Name == value.Name && (p_declaring == null || f.DeclaringType.IsAssignableFrom(p_declaring)))
                    ?? throw new InvalidDataException(p_file + ": " + p_component.GetType().Name + " has no serialized field " + value.Name);
                // A UnityEvent field's "Method" or "Type.Method": the call the editor wired to it, as "$onClick".
                if (field.GetValue(p_component) is Events.UnityEventBase wired && value.Value.Type == Newtonsoft.Json.Linq.JTokenType.String)
                {
                    wired.m_persistentCalls.Add(new Events.PersistentCall { Owner = owner, Element = p_component as Component, Handler = (string)value.Value });
                    continue;
                }
                if (Reference(value.Value, field.FieldType, owner, p_file, out object reference))
                {
                    field.SetValue(p_component, reference);
                    continue;
                }
                if (value.Value is Newtonsoft.Json.Linq.JObject placeholderData && field.GetValue(p_component) is Object placeholder)
                {
                    ApplyPlaceholder(placeholder, placeholderData, p_file, owner);
                    continue;
                }
                Type elementType = field.FieldType.IsArray ? field.FieldType.GetElementType()
                    : field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? field.FieldType.GetGenericArguments()[0] : null;
                var elements = value.Value as Newtonsoft.Json.Linq.JArray;
                if (elementType != null && typeof(Object).IsAssignableFrom(elementType) && (value.Value.Type == Newtonsoft.Json.Linq.JTokenType.Integer || elements != null))
                {
                    var placeholders = Array.CreateInstance(elementType, elements?.Count ?? (int)value.Value);
                    for (int i = 0; i < placeholders.Length; i++)
                    {
                        // A path instead of an element: the object this prefab already holds there.
                        Object element = elements != null && Reference(elements[i], elementType, owner, p_file, out object named) ? (Object)named
                            : Placeholder(elementType, field.Name + i, ParentOf(p_component, p_holder, elements?[i]));
                        placeholders.SetValue(element, i);
                        if (elements?[i] is Newtonsoft.Json.Linq.JObject elementData && !ReferenceEquals(element, null)) ApplyPlaceholder(element, elementData, p_file, owner);
                    }
                    field.SetValue(p_component, field.FieldType.IsArray ? placeholders : Activator.CreateInstance(field.FieldType, placeholders));
                }
                else if (elementType != null && elements != null && elementType.IsClass && elementType != typeof(string))
                {
                    // Elements of a serializable class: each its own fields, placeholders under this object.
                    var items = Array.CreateInstance(elementType, elements.Count);
                    for (int i = 0; i < items.Length; i++)
                    {
                        object item = Activator.CreateInstance(elementType);
                        FillPlaceholders(item, p_holder);
                        ApplyValues(item, p_holder, (Newtonsoft.Json.Linq.JObject)elements[i], null, p_file, owner);
                        items.SetValue(item, i);
                    }
                    field.SetValue(p_component, field.FieldType.IsArray ? items : Activator.CreateInstance(field.FieldType, items));
                }
                else if (value.Value is Newtonsoft.Json.Linq.JObject entries && field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>)
                         && typeof(Object).IsAssignableFrom(field.FieldType.GetGenericArguments()[1]))
                {
                    // A dictionary of engine objects (an Odin-serialized field): one placeholder a key.
                    Type[] kinds = field.FieldType.GetGenericArguments();
                    var dictionary = (System.Collections.IDictionary)Activator.CreateInstance(field.FieldType);
                    foreach (Newtonsoft.Json.Linq.JProperty entry in entries.Properties())
                    {
                        Object element = Placeholder(kinds[1], field.Name + entry.Name, p_holder);
                        if (entry.Value is Newtonsoft.Json.Linq.JObject elementData && !ReferenceEquals(element, null)) ApplyPlaceholder(element, elementData, p_file, owner);
                        dictionary[new Newtonsoft.Json.Linq.JValue(entry.Name).ToObject(kinds[0])] = element;
                    }
                    field.SetValue(p_component, dictionary);
                }
                else field.SetValue(p_component, value.Value.ToObject(field.FieldType, Newtonsoft.Json.JsonSerializer.Create(JsonUtility.Settings)));
            }
        }

        /// <summary>A prefab built from its data file: an object outside the scene, named and given
        /// components ("$add", each filled from its class's prefab data) as a placeholder is.</summary>
        internal static GameObject PrefabFromData(string p_name, string p_file)
        {
            var prefab = new GameObject(p_name, true);
            ApplyPlaceholder(prefab, Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(p_file)), p_file, null);
            return prefab;
        }

        /// <summary>The object an element's placeholder sits under: the component's own, the one
        /// another of its fields holds ("$parent": that field's name), or else a child object of
        /// that name under the component's own (a row).</summary>
        private static GameObject ParentOf(object p_component, GameObject p_holder, Newtonsoft.Json.Linq.JToken p_data)
        {
            string parent = (string)(p_data as Newtonsoft.Json.Linq.JObject)?["$parent"];
            if (parent == null) return p_holder;
            FieldInfo field = SerializedFields(p_component.GetType()).FirstOrDefault(f => f.Name == parent);
            if (field != null) return field.GetValue(p_component) as GameObject ?? ((Component)field.GetValue(p_component)).gameObject;
            return Container(p_holder, parent);
        }

        /// <summary>The child object of that name (made if missing): a row or a container of parts; a
        /// path ("Page/Row") finds or makes each level.</summary>
        private static GameObject Container(GameObject p_under, string p_name)
        {
            foreach (string part in p_name.Split('/'))
            {
                Transform found = p_under.transform.Find(part);
                if (found == null)
                {
                    found = new GameObject(part, p_under.m_isAsset).transform;
                    found.SetParent(p_under.transform, false);
                }
                p_under = found.gameObject;
            }
            return p_under;
        }

        private static void ApplyPlaceholder(Object p_placeholder, Newtonsoft.Json.Linq.JObject p_data, string p_file, Component p_owner)
        {
            GameObject holder = p_placeholder as GameObject ?? (p_placeholder as Component)?.gameObject;
            if (holder == null) return;
            if (p_data["$name"] != null) holder.name = (string)p_data["$name"];
            if (p_placeholder is Component component && !(component is Transform))
                ApplyValues(component, component.gameObject, p_data, null, p_file, p_owner);
            else
            {
                if (p_data["$add"] != null) AddComponents(holder, p_data["$add"], p_file);
                if (p_data["$children"] != null) AddChildren(holder, p_data["$children"], p_file, p_owner);
            }
            if (p_data["$tag"] != null) holder.tag = (string)p_data["$tag"];
            if (p_data["$position"] != null) holder.transform.localPosition = p_data["$position"].ToObject<Vector3>(Newtonsoft.Json.JsonSerializer.Create(JsonUtility.Settings));
            foreach (Newtonsoft.Json.Linq.JProperty call in p_data.Properties().Where(p => p.Name.StartsWith("$on")))
                BindPersistentCall(holder, p_placeholder as Component, call, p_owner, p_file);
            if (p_data["$group"] != null) BindToggleGroup(holder, (string)p_data["$group"], p_owner);
            if (p_data["$interactable"] != null) foreach (UI.Selectable selectable in holder.GetComponents<UI.Selectable>()) selectable.interactable = (bool)p_data["$interactable"];
            // An element already made under its "$parent" (ParentOf) stays there.
            if (p_data["$parent"] != null && holder.transform.parent?.name != ((string)p_data["$parent"]).Split('/').Last()) PlaceUnder(holder, (string)p_data["$parent"]);
            if (p_data["$active"] != null) holder.SetActive((bool)p_data["$active"]);
            if (p_data["$prefab"] != null && (bool)p_data["$prefab"])
            {
                holder.transform.SetParent(null, false);
                SetAsset(holder, true);
            }
        }

        /// <summary>"$children": objects made under the object, each an element (its "$name", "$add",
        /// "$tag", "$position" ...) whose fields go to the first component it adds.</summary>
        private static void AddChildren(GameObject p_parent, Newtonsoft.Json.Linq.JToken p_elements, string p_file, Component p_owner)
        {
            foreach (Newtonsoft.Json.Linq.JObject element in p_elements ?? new Newtonsoft.Json.Linq.JArray())
            {
                var child = new GameObject((string)element["$name"] ?? "GameObject", p_parent.m_isAsset);
                child.transform.SetParent(p_parent.transform, false);
                string[] added = element["$add"]?.ToObject<string[]>() ?? new string[0];
                if (added.Length > 0) AddComponents(child, element["$add"], p_file);
                ApplyPlaceholder(added.Length > 0 ? child.GetComponent(FindType(added[0])) : child, element, p_file, p_owner);
            }
        }

        /// <summary>A reference the prefab's editor set to one of its own objects: a string is that
        /// object's path under the prefab's object, and a JSON object of such paths fills a dictionary.</summary>
        private static bool Reference(Newtonsoft.Json.Linq.JToken p_value, Type p_type, Component p_owner, string p_file, out object p_reference)
        {
            p_reference = null;
            if (p_value.Type == Newtonsoft.Json.Linq.JTokenType.String && typeof(Object).IsAssignableFrom(p_type))
            {
                Transform found = p_owner.transform.Find((string)p_value) ?? throw new InvalidDataException(p_file + ": no object " + p_value);
                p_reference = p_type == typeof(GameObject) ? found.gameObject : typeof(Transform).IsAssignableFrom(p_type) ? found : (object)found.GetComponent(p_type);
                return true;
            }
            if (!(p_value is Newtonsoft.Json.Linq.JObject paths) || !p_type.IsGenericType || p_type.GetGenericTypeDefinition() != typeof(Dictionary<,>)
                || !typeof(Object).IsAssignableFrom(p_type.GetGenericArguments()[1])
                || paths.Properties().Any(e => e.Value.Type != Newtonsoft.Json.Linq.JTokenType.String)) return false;
            var dictionary = (System.Collections.IDictionary)Activator.CreateInstance(p_type);
            foreach (Newtonsoft.Json.Linq.JProperty entry in paths.Properties())
            {
                Reference(entry.Value, p_type.GetGenericArguments()[1], p_owner, p_file, out object element);
                dictionary[Convert.ChangeType(entry.Name, p_type.GetGenericArguments()[0], System.Globalization.CultureInfo.InvariantCulture)] = element;
            }
            p_reference = dictionary;
            return true;
        }

        /// <summary>"$parent": "&lt;name&gt;" puts the placeholder's object under the sibling object of
        /// that name (made if missing), as a prefab groups its parts in containers.</summary>
        private static void PlaceUnder(GameObject p_holder, string p_parent)
        {
            p_holder.transform.SetParent(Container(p_holder.transform.parent.gameObject, p_parent).transform, false);
        }

        /// <summary>A scene-bound call: "$onClick" (or "$onValueChanged" ...) names the event of a
        /// component on the object, and its value "Method" or "Type.Method" the handler (an array of
        /// them: several listeners, called in turn), on the prefab's component, the element's own of
        /// that type or its nearest parent's (its row), or the live object of that type; "$arg" is the
        /// call's argument, else the event's own value, else the placeholder component when the
        /// handler takes it.</summary>
        private static void BindPersistentCall(GameObject p_holder, Component p_element, Newtonsoft.Json.Linq.JProperty p_call, Component p_owner, string p_file)
        {
            string eventName = p_call.Name.Substring(1);
            Newtonsoft.Json.Linq.JToken arg = (p_call.Parent as Newtonsoft.Json.Linq.JObject)?["$arg"];
            Events.UnityEventBase unityEvent = p_holder.m_components.Select(c =>
                    (c.GetType().GetProperty(eventName)?.GetValue(c) ?? c.GetType().GetField(eventName)?.GetValue(c)) as Events.UnityEventBase)
                .FirstOrDefault(e => e != null) ?? throw new InvalidDataException(p_file + ": " + p_holder.name + " has no event " + eventName);
            foreach (string handler in p_call.Value is Newtonsoft.Json.Linq.JArray handlers ? handlers.Values<string>() : new[] { (string)p_call.Value })
                unityEvent.m_persistentCalls.Add(new Events.PersistentCall { Owner = p_owner, Element = p_element, Handler = handler, Argument = arg });
        }

        internal static void InvokePersistentCall(Events.PersistentCall p_call, object[] p_args)
        {
            int dot = p_call.Handler.LastIndexOf('.');
            string typeName = dot < 0 ? null : p_call.Handler.Substring(0, dot), methodName = p_call.Handler.Substring(dot + 1);
            // Unity keeps a persistent call's target object from the scene; here the target is
            // looked up by type name each time the event fires: the owner, then the nearest
            // enclosing component of that type, then the first live behaviour of that type, and
            // with none of them only a static method can be taken.
            Component target = typeName == null || p_call.Owner.GetType().Name == typeName ? p_call.Owner
                : Enclosing(p_call.Element, typeName) ?? s_behaviours.FirstOrDefault(b => !b.m_destroyed && b.GetType().Name == typeName);
            Type type = target?.GetType() ?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(t => t.Name == typeName);
            MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.Name == methodName && m.GetParameters().Length <= 1 && (m.IsStatic || target != null));
            ParameterInfo[] parameters = method.GetParameters();
            object value = parameters.Length == 0 ? null : p_call.Argument != null ? ArgumentValue(p_call, parameters[0].ParameterType)
                : p_args.Length > 0 ? p_args[0] : p_call.Element;
            method.Invoke(method.IsStatic ? null : target, parameters.Length == 0 ? null : new[] { value });
        }

        /// <summary>The component of that type on the element's object or the nearest above it: the
        /// row a button sits in, as the prefab's editor wired each row's button to its own row.</summary>
        private static Component Enclosing(Component p_element, string p_typeName)
        {
            for (Transform t = p_element?.transform; t != null; t = t.parent)
                if (t.gameObject.m_components.FirstOrDefault(c => !c.m_destroyed && c.GetType().Name == p_typeName) is Component found) return found;
            return null;
        }

        /// <summary>"$arg": a value, or for an engine object the prefab component's field holding it,
        /// "field" or "field[index]".</summary>
        private static object ArgumentValue(Events.PersistentCall p_call, Type p_type)
        {
            if (!typeof(Object).IsAssignableFrom(p_type)) return p_call.Argument.ToObject(p_type);
            string[] path = ((string)p_call.Argument).TrimEnd(']').Split('[');
            object value = SerializedFields(p_call.Owner.GetType()).First(f => f.Name == path[0]).GetValue(p_call.Owner);
            return path.Length > 1 ? ((IList)value)[int.Parse(path[1])] : value;
        }

        /// <summary>"$group": the toggle joins the ToggleGroup that the prefab's component holds in
        /// the field of that name, or the one on its child object of that name (made if missing).</summary>
        private static void BindToggleGroup(GameObject p_holder, string p_group, Component p_owner)
        {
            var group = SerializedFields(p_owner.GetType()).FirstOrDefault(f => f.Name == p_group)?.GetValue(p_owner) as UI.ToggleGroup;
            if (group == null)
            {
                Transform child = p_owner.transform.Find(p_group);
                if (child == null)
                {
                    child = new GameObject(p_group, p_owner.gameObject.m_isAsset).transform;
                    child.SetParent(p_owner.transform, false);
                }
                group = child.GetComponent<UI.ToggleGroup>() ?? child.gameObject.AddComponent<UI.ToggleGroup>();
            }
            foreach (UI.Toggle toggle in p_holder.GetComponents<UI.Toggle>()) toggle.group = group;
        }

        private static void AddComponents(GameObject p_go, Newtonsoft.Json.Linq.JToken p_names, string p_file)
        {
            foreach (string name in p_names.ToObject<string[]>())
            {
                Type added = FindType(name) ?? throw new InvalidDataException(p_file + ": no type " + name);
                if (p_go.GetComponent(added) == null) p_go.AddComponent(added);
            }
        }

        private static Type FindType(string p_name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == p_name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
        }

        /// <summary>A blank object of that type: a child GameObject (holding the component) under the
        /// owner, a blank ScriptableObject, or blank art.</summary>
        internal static Object Placeholder(Type p_type, string p_name, GameObject p_owner)
        {
            if (p_type.IsAbstract || p_type.ContainsGenericParameters) return null;
            if (p_type == typeof(GameObject) || typeof(Component).IsAssignableFrom(p_type))
            {
                if (p_owner == null) return null;
                // A reference back to the prefab part holding this one (a type an ancestor holds)
                // is that ancestor's, as the prefab's editor wired it.
                if (typeof(MonoBehaviour).IsAssignableFrom(p_type))
                    for (Transform t = p_owner.transform.parent; t != null; t = t.parent)
                        if (t.gameObject.GetComponent(p_type) is Component enclosing) return enclosing;
                var child = new GameObject(p_name, p_owner.m_isAsset);
                child.transform.SetParent(p_owner.transform, false);
                if (p_type == typeof(GameObject)) return child;
                return typeof(Transform).IsAssignableFrom(p_type) ? child.transform : child.AddComponent(p_type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(p_type)) return ScriptableObject.CreateInstance(p_type);
            if (p_type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var blank = (Object)Activator.CreateInstance(p_type, true);
            blank.name = p_name;
            return blank;
        }

        /// <summary>Marks an object tree as an asset (outside the scene, no life cycle) or as a scene object.</summary>
        internal static void SetAsset(GameObject p_go, bool p_isAsset)
        {
            if (p_go.m_isAsset != p_isAsset)
            {
                p_go.m_isAsset = p_isAsset;
                if (p_isAsset)
                {
                    SceneObjects.Remove(p_go);
                    s_behaviours.RemoveAll(b => b.gameObject == p_go);
                }
                else
                {
                    SceneObjects.Add(p_go);
                    s_behaviours.AddRange(p_go.m_components.OfType<Behaviour>());
                }
            }
            foreach (Transform child in p_go.transform.m_children) SetAsset(child.gameObject, p_isAsset);
        }

        internal static Object Clone(Object p_original, Transform p_parent, bool p_worldPositionStays, Tuple<Vector3, Quaternion> p_placement)
        {
            if (ReferenceEquals(p_original, null) || p_original.m_destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = p_original as GameObject ?? (p_original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = p_original.ShallowCopy();
                copy.m_destroyed = false;
                copy.name = p_original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            if (p_parent != null)
            {
                clone.transform.m_parent = p_parent;
                p_parent.m_children.Add(clone.transform);
            }
            SetAsset(clone, p_parent != null && p_parent.gameObject.m_isAsset);
            if (p_worldPositionStays && p_parent != null)
            {
                clone.transform.position = source.transform.position;
                clone.transform.rotation = source.transform.rotation;
            }
            if (p_placement != null) clone.transform.SetPositionAndRotation(p_placement.Item1, p_placement.Item2);
            if (clone.activeInHierarchy) Activate(clone);
            return map[p_original];
        }

        private static GameObject CloneTree(GameObject p_source, Dictionary<Object, Object> p_map)
        {
            var copy = new GameObject(p_source.name, true) { tag = p_source.tag, layer = p_source.layer, m_activeSelf = p_source.m_activeSelf };
            p_map[p_source] = copy;
            p_map[p_source.transform] = copy.transform;
            ((RectTransform)copy.transform).CopyRect((RectTransform)p_source.transform);
            copy.transform.localPosition = p_source.transform.localPosition;
            copy.transform.localRotation = p_source.transform.localRotation;
            copy.transform.localScale = p_source.transform.localScale;
            foreach (Component component in p_source.m_components)
            {
                if (component is Transform || component.m_destroyed) continue;
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.m_gameObject = copy;
                if (clone is Behaviour b) b.m_enabled = ((Behaviour)component).m_enabled;
                copy.m_components.Add(clone);
                p_map[component] = clone;
            }
            foreach (Transform child in p_source.transform.m_children)
            {
                GameObject childCopy = CloneTree(child.gameObject, p_map);
                childCopy.transform.m_parent = copy.transform;
                copy.transform.m_children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(object p_from, object p_to, Dictionary<Object, Object> p_map)
        {
            foreach (FieldInfo field in SerializedFields(p_from.GetType()))
                field.SetValue(p_to, CopyValue(field.GetValue(p_from), p_map, 0));
            if (p_to is Component component) component.OnCloned();
        }

        private static object CopyValue(object p_value, Dictionary<Object, Object> p_map, int p_depth)
        {
            switch (p_value)
            {
                case null: return null;
                case string _: return p_value;
                case Object obj: return p_map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                case UnityEventBase unityEvent:
                    var eventCopy = (UnityEventBase)Activator.CreateInstance(unityEvent.GetType());
                    eventCopy.m_persistentCalls.AddRange(unityEvent.m_persistentCalls.Select(c => new Events.PersistentCall
                    {
                        Owner = c.Owner != null && p_map.TryGetValue(c.Owner, out Object owner) ? (Component)owner : c.Owner,
                        Element = c.Element != null && p_map.TryGetValue(c.Element, out Object element) ? (Component)element : c.Element,
                        Handler = c.Handler, Argument = c.Argument,
                    }));
                    return eventCopy;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CopyValue(array.GetValue(i), p_map, p_depth + 1), i);
                    return arrayCopy;
            }
            Type type = p_value.GetType();
            if (type.IsValueType || p_depth > 7) return p_value;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var listCopy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)p_value) listCopy.Add(CopyValue(item, p_map, p_depth + 1));
                return listCopy;
            }
            // Any other class value, such as one of a non-serializable class or a Dictionary, is
            // handed over as the same reference; Unity's Instantiate does not copy fields it
            // cannot serialize, so there the clone keeps what its own constructor gave them.
            if (!type.IsSerializable || type.IsGenericType || type.GetConstructor(Type.EmptyTypes) == null) return p_value;
            object copy = Activator.CreateInstance(type);
            foreach (FieldInfo field in SerializedFields(type))
                field.SetValue(copy, CopyValue(field.GetValue(p_value), p_map, p_depth + 1));
            return copy;
        }
        #endregion
    }
}
