// Stand-in for the Unity engine: the frame loop, messages and coroutines (World), and the runner
// that plays the host's part for the example start and the tests. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Runner
    {
        public const float deltaTime = 1f / 60;

        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static bool touchHeld;

        // Empties the world, persistent objects too, and sets the clock back to 0.
        public static void Reset()
        {
            foreach (var gameObject in World.objects.Where(g => g.transform.parent == null).ToList())
                World.DestroyNow(gameObject);
            World.routines.Clear();
            World.destroying.Clear();
            World.loadingNext = null;
            World.frameCount = 0;
            Time.time = 0;
            pressed.Clear();
            touchHeld = Input.mouseHeld = Input.mouseDown = false;
            Application.isEditor = true;
        }

        // Loads a scene now; build makes its objects, and reloads of the scene call it again.
        public static void Load(string sceneName, Action build)
        {
            World.scenes[sceneName] = build;
            World.Load(sceneName);
        }

        public static void Frame() => World.Frame(pressed, touchHeld);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / deltaTime); i > 0; i--)
                Frame();
        }

        // The key is down in the next frame.
        public static void Press(KeyCode key) => pressed.Add(key);

        // The mouse (or finger) for the next frame: where it is, and whether it is held.
        public static void Touch(Vector3 position, bool held)
        {
            Input.mousePosition = position;
            touchHeld = held;
        }

        public static void SetEditor(bool isEditor) => Application.isEditor = isEditor;

        // The first shown object with that name, or null.
        public static GameObject Find(string name) => World.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        // Clicks the shown button whose object has that name; false when there is none.
        public static bool Click(string name)
        {
            var button = Find(name)?.GetComponent<UI.Button>();
            button?.onClick.Invoke();
            return button != null;
        }

        // Runs an editor context-menu command of a script.
        public static void RunMenu(Object target, string menuItem)
        {
            var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == menuItem);
            World.Invoke(method, target, null);
        }
    }

    internal static class World
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public float wake;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroying = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string scene, loadingNext;
        internal static int frameCount;
        static bool loading;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Frame(HashSet<KeyCode> pressed, bool touchHeld)
        {
            if (loadingNext != null)
            {
                string next = loadingNext;
                loadingNext = null;
                Load(next);
            }
            frameCount++;
            // Each frame moves the clock by exactly 1/60 s, so Time.time is frameCount / 60,
            // whereas in Unity deltaTime follows the real frame time.
            Time.time = (float)(frameCount * (double)Runner.deltaTime);
            Time.deltaTime = Runner.deltaTime;
            Input.keysDown.UnionWith(pressed);
            pressed.Clear();
            Input.mouseDown = touchHeld && !Input.mouseHeld;
            Input.mouseHeld = touchHeld;

            var behaviours = Behaviours();
            foreach (var b in behaviours.Where(b => !b.started && Active(b)))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours.Where(b => b.started && Active(b)))
                Call(b, "Update");
            foreach (var routine in routines.ToList())
                if (routines.Contains(routine) && routine.frame < frameCount && Time.time >= routine.wake && Active(routine.owner) && !Step(routine))
                    routines.Remove(routine);
            foreach (var b in behaviours.Where(b => b.started && Active(b)))
                Call(b, "LateUpdate");

            Input.keysDown.Clear();
            foreach (var obj in destroying.ToList())
                DestroyNow(obj);
            destroying.Clear();
        }

        internal static void Load(string sceneName)
        {
            foreach (var gameObject in objects.Where(g => g.transform.parent == null && !g.persistent).ToList())
                DestroyNow(gameObject);
            scene = sceneName;
            loading = true;
            try { scenes[sceneName](); }
            finally { loading = false; }
            foreach (var b in Behaviours().Where(b => !b.awoken && b.gameObject.activeInHierarchy))
                Wake(b);
        }

        static List<MonoBehaviour> Behaviours() => objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool Active(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

        internal static void Wake(MonoBehaviour b)
        {
            if (loading)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            Call(b, "OnEnable");
        }

        internal static void Activated(GameObject gameObject, bool active)
        {
            if (loading)
                return;
            foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                // Deactivation only stops the scripts' coroutines here, while Unity would also
                // send OnDisable, which this stub never calls.
                if (active)
                    Wake(b);
                else
                    routines.RemoveAll(r => r.owner == b);
            }
            foreach (var child in gameObject.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Activated(child.gameObject, active);
        }

        internal static void DestroyNow(Object obj)
        {
            var components = obj is GameObject g ? g.Tree().ToList().SelectMany(o => o.components) : new[] { (Component)obj };
            // No OnDisable or OnDestroy reaches destroyed scripts here, unlike Unity, which calls
            // both.
            foreach (var component in components.ToList())
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                routines.RemoveAll(r => r.owner == component);
            }
            if (obj is GameObject root)
            {
                root.transform.parent?.children.Remove(root.transform);
                foreach (var gameObject in root.Tree().ToList())
                {
                    gameObject.destroyed = true;
                    objects.Remove(gameObject);
                }
            }
        }

        // Messages are found by name on the script's class and its base classes, private ones too.
        internal static object Call(MonoBehaviour target, string message, params object[] args)
        {
            var key = (target.GetType(), message, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = target.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            return method == null ? null : Invoke(method, target, args);
        }

        internal static object Invoke(MethodInfo method, object target, object[] args)
        {
            // An exception from a script is rethrown with its own stack trace and leaves the rest
            // of the frame undone, whereas Unity logs it and goes on with the other scripts.
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // Sends a message to the object's active scripts.
        internal static void Send(GameObject gameObject, string message, object arg)
        {
            foreach (var b in gameObject.components.OfType<MonoBehaviour>().Where(Active).ToList())
                Call(b, message, arg);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            if (Step(routine))
                routines.Add(routine);
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds until its time.
        static bool Step(Routine routine)
        {
            if (!routine.steps.MoveNext())
                return false;
            routine.frame = frameCount;
            routine.wake = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }

        // Copies the object with its children and components (public fields, references inside the
        // copy pointed at the copy), then wakes the copy.
        internal static Object Clone(Object original)
        {
            var source = Object.GameObjectOf(original);
            var map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            var copy = Copy(source, null, map);
            loading = wasLoading;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            foreach (var b in copy.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                Wake(b);
            return map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var made = (Component)Activator.CreateInstance(component.GetType(), true);
                made.gameObject = copy;
                copy.components.Add(made);
                map[component] = made;
            }
            foreach (var child in source.transform.children)
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            // Only public fields are copied, and among them only arrays, Unity objects, strings
            // and value types, so private serialized fields and List fields keep what the copy's
            // constructor gave, whereas Unity's Instantiate copies those too.
            foreach (var field in source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                object value = field.GetValue(source);
                if (field.IsInitOnly || value is Delegate)
                    continue;
                if (value is Array array)
                {
                    var copied = (Array)array.Clone();
                    for (int i = 0; i < copied.Length; i++)
                        copied.SetValue(Mapped(copied.GetValue(i), map), i);
                    field.SetValue(copy, copied);
                }
                else if (value is Object || value is string || field.FieldType.IsValueType)
                    field.SetValue(copy, Mapped(value, map));
            }
        }

        static object Mapped(object value, Dictionary<Object, Object> map) => value is Object obj && map.TryGetValue(obj, out var copy) ? copy : value;
    }
}
