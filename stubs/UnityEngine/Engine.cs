// Part of the Unity stand-in: what the engine does between the scripts' calls. It keeps the one
// scene's objects, runs the frame loop (Start, Update, Invoke, coroutines, delayed Destroy), loads the
// scenes that the host registers, and holds the pressed key and the quit request. The host and the
// tests drive it; the game's scripts never call it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly HashSet<string> destroyedNames = new HashSet<string>();
        private static readonly List<GameObject> madeOnDemand = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static int pendingScene = -1;

        internal static int frameCount;
        internal static KeyCode pressed = KeyCode.None;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>The index of the scene loaded last.</summary>
        public static int LoadedScene { get; private set; } = -1;
        /// <summary>Told each scene index as it loads.</summary>
        public static event Action<int> SceneLoaded;
        /// <summary>Exceptions thrown by the scripts' lifecycle calls; Unity logs them and goes on, and so does the stand-in.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Registers the scene built by <paramref name="build"/> under a build index.</summary>
        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        /// <summary>Empties the scene, the clock and the key state, as a new process would have them (statics in the scripts aside).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Kill(go);
            objects.Clear();
            destroyedNames.Clear();
            madeOnDemand.Clear();
            toDestroy.Clear();
            Resources.Clear();
            Errors.Clear();
            pendingScene = -1;
            LoadedScene = -1;
            frameCount = 0;
            pressed = KeyCode.None;
            QuitRequested = false;
            Time.time = Time.timeSinceLevelLoad = Time.deltaTime = 0f;
        }

        /// <summary>Loads a scene at once: every object not kept is destroyed, then the registered scene is built.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad) Kill(go);
            objects.RemoveAll(go => go.destroyed);
            destroyedNames.Clear();
            madeOnDemand.Clear();
            toDestroy.RemoveAll(d => d.Key.destroyed);
            Time.timeSinceLevelLoad = 0f;
            LoadedScene = index;
            if (!scenes.TryGetValue(index, out Action build)) throw new ArgumentException("No scene registered under index " + index);
            build();
            SceneLoaded?.Invoke(index);
        }

        internal static void RequestScene(int index) { pendingScene = index; }

        /// <summary>One frame of <paramref name="deltaTime"/> seconds, with <paramref name="key"/> held down for it.</summary>
        public static void Frame(float deltaTime, KeyCode key = KeyCode.None)
        {
            frameCount++;
            pressed = key;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.timeSinceLevelLoad += deltaTime;
            MonoBehaviour[] scripts = objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour mb in scripts) Guard(mb.TickStart);
            foreach (MonoBehaviour mb in scripts) Guard(mb.Tick);
            pressed = KeyCode.None;
            foreach (KeyValuePair<Object, float> due in toDestroy.FindAll(d => d.Value <= Time.time))
            {
                toDestroy.Remove(due);
                Kill(due.Key);
            }
            objects.RemoveAll(go => go.destroyed);
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        /// <summary>The app loses or regains focus: OnApplicationFocus goes to every running script, as Unity sends it.</summary>
        public static void Focus(bool hasFocus)
        {
            foreach (MonoBehaviour mb in objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToArray())
                if (mb.Running) Guard(() => mb.Call("OnApplicationFocus", hasFocus));
        }

        /// <summary>Runs a script's call as Unity does: an exception is logged and the frame goes on.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(e);
                Debug.LogError(e.ToString());
            }
        }

        internal static void Register(GameObject go) { if (!objects.Contains(go)) objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(go => !go.destroyed && go.inScene).ToArray(); }

        internal static bool WasDestroyed(string name) { return destroyedNames.Contains(name); }

        internal static GameObject MakeOnDemand(string name)
        {
            var go = new GameObject(name);
            madeOnDemand.Add(go);
            return go;
        }

        /// <summary>A root object of that name that GameObject.Find made on demand, for Transform.Find to adopt.</summary>
        internal static GameObject MadeOnDemand(string name)
        {
            GameObject go = madeOnDemand.Find(g => g.name == name && !g.destroyed && g.transform.parent == null);
            if (go != null) madeOnDemand.Remove(go);
            return go;
        }

        internal static void ScheduleDestroy(Object obj, float delay) { toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        internal static IEnumerable<GameObject> AllObjects() { return SceneObjects().Concat(Resources.Assets()); }

        private static bool InClone(Transform t) { return t != null && (t.name.EndsWith("(Clone)") || InClone(t.parent)); }

        private static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
                foreach (Component c in go.components.ToArray()) Kill(c);
                if (go.inScene)
                {
                    go.transform.parent?.destroyedChildren.Add(go.name);
                    if (!InClone(go.transform)) destroyedNames.Add(go.name);
                }
                go.transform.SetParent(null, false);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                if (c.awake) Guard(() => c.Call("OnDestroy"));
                c.gameObject.components.Remove(c);
            }
        }
    }
}
