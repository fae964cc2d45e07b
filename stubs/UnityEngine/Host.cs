// Stand-in for the Unity engine's player loop: the host side that builds scenes, runs frames and sets input.
// examples/Player and the tests call it; the game's scripts never do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame lasts this fixed 0.05 s, unlike Unity's measured frame time; Time.deltaTime
        /// and smoothDeltaTime both return it.
        /// </summary>
        public const float deltaTime = 0.05f;
        public static Action<string> Output = Console.WriteLine;
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static readonly List<Object> resources = new List<Object>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool gpsEnabled, isEditor, quitRequested;
        public static float gpsLon, gpsLat;
        // What the location service becomes once started: Running, Failed, or Initializing (never starts).
        public static LocationServiceStatus gpsStart = LocationServiceStatus.Running;
        public static WebCamDevice[] webCams = { new WebCamDevice { name = "Front Camera", isFrontFacing = true } };
        public static int sceneIndex = -1;
        public static long frame;
        public static double time;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int building, constructing;
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static int? pendingScene;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); toDestroy.Clear(); resources.Clear(); touches.Clear(); keysDown.Clear();
            PlayerPrefs.prefs.Clear();
            Input.location.status = LocationServiceStatus.Stopped;
            gpsEnabled = isEditor = quitRequested = false;
            gpsStart = LocationServiceStatus.Running;
            webCams = new[] { new WebCamDevice { name = "Front Camera", isFrontFacing = true } };
            sceneIndex = -1; pendingScene = null; frame = 0; time = 0;
            Random.rng = new System.Random(0);
        }

        // The first active object of that name, in the order that Show prints.
        public static GameObject Find(string name) => objects.Where(o => o.transform.parent == null).ToList()
            .SelectMany(o => o.transform.Tree()).Select(t => t.gameObject).FirstOrDefault(o => o.name == name && o.activeInHierarchy && !o.pendingDestroy);

        // A tap on an object: a button's onClick, then OnMouseDown on its scripts.
        public static void Tap(GameObject go)
        {
            try { go.GetComponent<UI.Button>()?.onClick.Invoke(); }
            catch (Exception e) { LogException(e); }
            // OnMouseDown reaches every script on the object whether or not it has a collider,
            // unlike Unity, which sends it only to colliders under the pointer.
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Call(b, "OnMouseDown");
        }

        // Takes an object and its children out of the scene: a prefab or an asset.
        public static GameObject MakeAsset(GameObject go)
        {
            SetInScene(go, false);
            return go;
        }

        internal static void SetInScene(GameObject go, bool inScene)
        {
            foreach (Transform t in go.transform.Tree())
            {
                t.gameObject.inScene = inScene;
                objects.Remove(t.gameObject);
                if (inScene) objects.Add(t.gameObject);
            }
        }

        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.Where(o => !o.persistent && o.transform.parent == null).ToList()) DestroyNow(go);
            sceneIndex = index;
            building++;
            try { Scenes[index](); }
            finally { building--; }
            foreach (GameObject go in objects.ToList()) AwakeTree(go);
        }

        internal static void RequestScene(int index) => pendingScene = index;

        public static void Run(float seconds)
        {
            // Frames are counted by rounding, so Run(1) runs 20 frames and Run(0.02) runs none.
            for (int i = (int)Math.Round(seconds / deltaTime); i > 0 && !quitRequested; i--) Frame();
        }

        /// <summary>
        /// One frame runs Start for scripts not yet started, then Update, then due coroutines, then
        /// pending destroys and a requested scene. There is no LateUpdate, FixedUpdate or OnEnable
        /// as in Unity.
        /// </summary>
        public static void Frame()
        {
            frame++;
            time += deltaTime;
            if (Input.location.status == LocationServiceStatus.Initializing) Input.location.status = gpsStart;
            foreach (MonoBehaviour b in Live().Where(b => !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in Live().Where(b => b.started).ToList())
            {
                if (IsLive(b)) Call(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                // A coroutine is dropped once its owner is disabled, as well as when it is
                // inactive or destroyed, whereas Unity keeps coroutines running on a disabled
                // script.
                if (!IsLive(c.owner)) coroutines.Remove(c);
                else if (c.steppedFrame != frame && Ready(c)) Step(c);
            }
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            if (pendingScene is int scene)
            {
                pendingScene = null;
                LoadScene(scene);
            }
        }

        private static IEnumerable<MonoBehaviour> Live() => objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(IsLive);

        private static bool IsLive(MonoBehaviour b) => !b.destroyed && !b.pendingDestroy && b.enabled && b.awoken
            && b.gameObject.inScene && b.gameObject.activeInHierarchy && !b.gameObject.pendingDestroy;

        internal static void AwakeTree(GameObject go)
        {
            if (building > 0 || !go.inScene || !go.activeInHierarchy) return;
            foreach (Transform t in go.transform.Tree())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Awake(b);
            }
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void Call(MonoBehaviour b, string method)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, method)] = m;
            }
            try { m?.Invoke(b, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        /// <summary>
        /// Prints only the exception's type name and message, without the stack trace that Unity's
        /// console keeps.
        /// </summary>
        public static void LogException(Exception e) => Output(e.GetType().Name + ": " + e.Message);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        /// <summary>
        /// A WWW is downloaded in full by its constructor, so a coroutine that yields one resumes
        /// at the next frame rather than after the download time.
        /// </summary>
        private static bool Ready(Coroutine c) => c.wait switch
        {
            WaitForSeconds _ => time >= c.resumeAt - 1e-6,
            WWW www => www.isDone,
            Coroutine inner => inner.done,
            _ => true,
        };

        private static void Step(Coroutine c)
        {
            c.steppedFrame = frame;
            try
            {
                while (c.stack.Count > 0)
                {
                    IEnumerator top = c.stack.Peek();
                    if (!top.MoveNext()) { c.stack.Pop(); continue; }
                    if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                    c.wait = top.Current;
                    if (c.wait is WaitForSeconds w) c.resumeAt = time + w.seconds;
                    return;
                }
            }
            catch (Exception e) { LogException(e); }
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null || obj.pendingDestroy) return;
            if (obj is GameObject go) foreach (Transform t in go.transform.Tree()) t.gameObject.pendingDestroy = true;
            obj.pendingDestroy = true;
            toDestroy.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var go = (GameObject)obj;
            foreach (Transform t in go.transform.Tree().Reverse())
            {
                foreach (Component comp in t.gameObject.components.ToList()) DestroyNow(comp);
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        // Instantiate: clones the whole object with its children and components, pointing references inside the clone at the clone.
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            building++;
            try
            {
                copy = CloneTree(source, map);
                foreach (var pair in map) if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            finally { building--; }
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            AwakeTree(copy);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.active = source.active;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform))) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        // Engine components copy their whole state; the game's scripts their public (serialized) fields, as Unity does.
        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Host).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity, public fields of the game's scripts are copied even when
                    // marked NonSerialized, and private fields marked SerializeField are not.
                    // Values of types Unity cannot serialize, such as dictionaries, are shared
                    // with the original.
                    if (engine || f.IsPublic) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case Object o when map.TryGetValue(o, out object copy):
                    return copy;
                case Events.UnityEvent e:
                    return e.Copy();
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
                    return array;
                case IList l when l.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (object item in l) list.Add(Remap(item, map));
                    return list;
                // Other class instances, serializable ones included, are shared by reference,
                // whereas Unity gives the clone its own copy.
                default:
                    return value;
            }
        }

        // Prints the screen: each active object with its position, and what it shows.
        public static void Show()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) Show(go, "");
        }

        private static void Show(GameObject go, string indent)
        {
            if (!go.activeSelf) return;
            string line = indent + go.name + " " + go.transform.position;
            foreach (Component c in go.components.ToList())
            {
                line += c switch
                {
                    UI.Text t => " text \"" + t.text + "\"",
                    UI.Image i => " image " + (i.sprite == null ? "" : i.sprite.name + " ") + "alpha " + i.canvasRenderer.GetAlpha().ToString("F2"),
                    UI.RawImage r => " texture " + (r.texture == null ? "none" : r.texture.name),
                    MeshRenderer m => " material " + (m.material == null ? "none" : m.material.name),
                    _ => "",
                };
            }
            Output(line);
            foreach (Transform child in go.transform.children.ToList()) Show(child.gameObject, indent + "  ");
        }
    }
}
