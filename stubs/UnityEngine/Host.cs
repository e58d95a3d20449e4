// Stand-in for the Unity engine (not Unity's code): the host side that loads scenes, runs frames and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const double Step = 0.02;

        internal static List<GameObject> objects = new List<GameObject>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static int? pendingLevel;
        static bool loading;
        static Event nextEvent;
        static HashSet<KeyCode> nextDown = new HashSet<KeyCode>();
        internal static int loadedLevel = -1;
        internal static double levelLoadTime;

        public static long FrameCount { get; private set; }
        /// <summary>True while a frame runs; false between frames, when the host gives input.</summary>
        public static bool InFrame { get; private set; }
        public static double Now { get { return FrameCount * Step; } }
        public static bool QuitRequested { get; set; }
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Runs at the start of every frame, after a pending scene load (the Photon stand-in's dispatch).</summary>
        public static event Action BeforeFrame;
        /// <summary>The last OnGUI pass as text.</summary>
        public static IReadOnlyList<string> GuiLines { get { return Recorder.lines; } }

        public static void RegisterScene(string name, Action build) { scenes.Add((name, build)); }
        public static string LoadedSceneName { get { return loadedLevel < 0 ? "" : scenes[loadedLevel].name; } }

        internal static int SceneIndex(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) Debug.LogError("Scene '" + name + "' is not in the build");
            return index;
        }

        internal static void RequestLoad(int index)
        {
            if (index >= 0 && index < scenes.Count) pendingLevel = index;
        }

        public static void LoadScene(int index)
        {
            RequestLoad(index);
            Frame();
        }

        public static void Seed(int seed) { Random.generator = new System.Random(seed); }

        public static void SetScreen(int width, int height, float dpi, ScreenOrientation orientation)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
            Screen.orientation = orientation;
        }

        /// <summary>Takes an object and its children out of the scene, to serve as a prefab.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in go.Tree().ToList()) { g.inScene = false; objects.Remove(g); }
            return go;
        }

        /// <summary>Runs a script's code as the engine does: an exception is logged and the frame goes on.</summary>
        public static object Guard(Func<object> call)
        {
            try { return call(); }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
                return null;
            }
        }

        static void Call(MonoBehaviour mb, string method)
        {
            MethodInfo m = Messages.Candidates(mb.GetType(), method).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return;
            object result = Guard(() => m.Invoke(mb, null));
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
        }

        internal static void Awake(Component c)
        {
            if (loading || !(c is MonoBehaviour mb) || mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            foreach (GameObject g in go.Tree().Where(g => g.activeInHierarchy).ToList())
                foreach (Component c in g.components.ToList()) Awake(c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { routine = routine, owner = owner };
            if (Advance(co)) coroutines.Add(co);
            return co;
        }

        static bool Advance(Coroutine co)
        {
            object moved = Guard(() => co.routine.MoveNext());
            if (!(moved is bool more) || !more) return false;
            co.resumeFrame = FrameCount + 1;
            co.resumeTime = co.routine.Current is WaitForSeconds wait ? Now + wait.seconds - 1e-9 : 0;
            return true;
        }

        static List<MonoBehaviour> Running()
        {
            return FindAll<MonoBehaviour>().Where(mb => mb.awoken && mb.started && mb.enabled).ToList();
        }

        /// <summary>One frame: scene load, Start, FixedUpdate, Update, coroutines, one OnGUI pass, then time moves on.</summary>
        public static void Frame()
        {
            InFrame = true;
            try { RunFrame(); } finally { InFrame = false; }
        }

        static void RunFrame()
        {
            if (pendingLevel.HasValue)
            {
                int level = pendingLevel.Value;
                pendingLevel = null;
                foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) go.DestroyTree();
                coroutines.Clear();
                loading = true;
                try { scenes[level].build(); } finally { loading = false; }
                loadedLevel = level;
                levelLoadTime = Now;
                foreach (GameObject go in objects.ToList()) AwakeTree(go);
            }
            BeforeFrame?.Invoke();

            Input.down = nextDown;
            nextDown = new HashSet<KeyCode>();
            Event.current = nextEvent ?? new Event();
            nextEvent = null;

            List<MonoBehaviour> starting;
            while ((starting = FindAll<MonoBehaviour>().Where(mb => mb.awoken && !mb.started && mb.enabled).ToList()).Count > 0)
                foreach (MonoBehaviour mb in starting) { mb.started = true; Call(mb, "Start"); }

            foreach (MonoBehaviour mb in Running()) if (mb.gameObject.inScene) Call(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in Running()) if (mb.gameObject.inScene) Call(mb, "Update");
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.owner.gameObject.inScene) { coroutines.Remove(co); continue; }
                if (FrameCount < co.resumeFrame || Now < co.resumeTime) continue;
                if (!Advance(co)) coroutines.Remove(co);
            }

            Recorder.Begin();
            foreach (MonoBehaviour mb in Running())
            {
                if (!mb.gameObject.inScene || !mb.enabled) continue;
                GUI.ResetState();
                Call(mb, "OnGUI");
                Recorder.Flush();
            }

            Input.up = Input.down;
            FrameCount++;
        }

        public static void RunSeconds(double seconds)
        {
            for (long i = 0, n = (long)Math.Round(seconds / Step); i < n && !QuitRequested; i++) Frame();
        }

        /// <summary>Presses the occurrence-th drawn control with that text in the next frame:
        /// "pressed", "disabled" or "not found".</summary>
        public static string Press(string text, int occurrence = 1)
        {
            Recorder.pressText = text;
            Recorder.pressOccurrence = occurrence;
            Recorder.pressSeen = 0;
            Recorder.pressResult = null;
            Frame();
            string result = Recorder.pressResult ?? "not found";
            Recorder.pressText = null;
            return result;
        }

        /// <summary>Types into the text field drawn after the label with that text, in the next frame.</summary>
        public static bool Type(string label, string text)
        {
            Recorder.typeLabel = label;
            Recorder.typeText = text;
            Recorder.typeDone = false;
            Frame();
            Recorder.typeLabel = null;
            return Recorder.typeDone;
        }

        /// <summary>The key is down in the next frame and up in the one after.</summary>
        public static void Key(KeyCode key)
        {
            nextDown.Add(key);
            Frame();
            Frame();
        }

        /// <summary>A mouse press at a screen point (origin bottom left), in the next frame.</summary>
        public static void ClickAt(Vector2 point, int clickCount = 1)
        {
            Input.mousePosition = point;
            nextEvent = new Event { type = EventType.mouseDown, clickCount = clickCount };
            Frame();
        }

        public static void Drag(Vector2 delta)
        {
            nextEvent = new Event { type = EventType.mouseDrag, delta = delta };
            Frame();
        }

        /// <summary>A click where the object shows through the main camera: the point nearest its centre where no
        /// sibling with the same tag is hit first.</summary>
        public static void ClickOn(GameObject target)
        {
            ClickAt(VisiblePoint(target));
        }

        public static Vector2 VisiblePoint(GameObject target)
        {
            Camera cam = Camera.main;
            Collider own = target.GetComponent<Collider>();
            Transform parent = target.transform.parent;
            List<Collider> others = objects.Where(g => g != target && g.activeInHierarchy && g.tag == target.tag &&
                    g.transform.parent == parent).Select(g => g.GetComponent<Collider>()).Where(c => c != null).ToList();
            Vector3 centre = cam.WorldToScreenPoint(target.transform.position);
            Vector3 s = target.transform.localScale;
            float reach = (float)Math.Sqrt(s.x * s.x + s.y * s.y + s.z * s.z) * Screen.height / (4f * cam.orthographicSize);
            Vector2 best = centre;
            float bestDistance = float.MaxValue;
            for (int i = -8; i <= 8; i++)
                for (int j = -8; j <= 8; j++)
                {
                    Vector2 p = new Vector2(centre.x + reach * i / 8f, centre.y + reach * j / 8f);
                    Ray ray = cam.ScreenPointToRay(p);
                    if (!own.Raycast(ray, out RaycastHit hit, 100)) continue;
                    if (others.Any(c => c.Raycast(ray, out RaycastHit h, 100) && h.distance < hit.distance)) continue;
                    float d = i * i + j * j;
                    if (d < bestDistance) { bestDistance = d; best = p; }
                }
            return best;
        }

        /// <summary>Every component of that type on the scene's active objects.</summary>
        public static List<T> FindAll<T>()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();
        }

        /// <summary>Every GameObject in the scene, for the host to read.</summary>
        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(g => g.activeInHierarchy); } }
    }
}
