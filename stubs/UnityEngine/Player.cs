// Stand-in for the Unity player: scenes, frames, lifecycle messages, coroutines and destroys; with Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public const float frameTime = 1f / 60f;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static bool inFrame;

        internal static readonly List<GameObject> objects = new List<GameObject>();      // live scene objects, creation order
        internal static readonly List<Component> components = new List<Component>();     // live components, add order
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static int addCounter;
        internal static bool building;   // a scene build runs: nothing wakes

        public static string activeSceneName { get; private set; } = "";

        // Raised at the very end of each frame
        public static event Action frameEnded;

        public static void RegisterScene(string sceneName, Action build)
        {
            scenes[sceneName] = build;
        }

        // False (and nothing changes) for an unknown name; during a frame the load happens at its end
        public static bool LoadScene(string sceneName)
        {
            if (sceneName == null || !scenes.ContainsKey(sceneName))
            {
                return false;
            }
            // Unlike Unity's SceneManager.LoadScene, which completes in the next frame, a load
            // asked for during a frame happens at the end of that same frame, and one asked for
            // between frames happens at once.
            if (inFrame)
            {
                pendingScene = sceneName;
            }
            else
            {
                Load(sceneName);
            }
            return true;
        }

        // Destroys the scene before, builds the new one with waking suppressed, then wakes it in add order
        static void Load(string sceneName)
        {
            while (objects.Count > 0)
            {
                Transform root = objects[0].transform;
                while (root.parent != null)
                {
                    root = root.parent;
                }
                DestroyNow(root.gameObject);
            }
            coroutines.Clear();
            Physics2D.contacts.Clear();
            activeSceneName = sceneName;
            building = true;
            try
            {
                scenes[sceneName]();
            }
            finally
            {
                building = false;
            }
            foreach (Component component in components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && !behaviour.awoken && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    Wake(behaviour);
                }
            }
        }

        public static void Wait(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / frameTime);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        // One frame: time, Start, physics, Update, coroutines, a scene load asked for, destroys, frameEnded
        public static void Step()
        {
            inFrame = true;
            try
            {
                Time.Advance();
                RunStarts();
                Physics2D.Simulate();
                // No FixedUpdate or LateUpdate message is sent in this stub, whereas Unity sends
                // FixedUpdate on each fixed step and LateUpdate after Update.
                RunUpdates();
                RunCoroutines();
                if (pendingScene != null)
                {
                    string sceneName = pendingScene;
                    pendingScene = null;
                    Load(sceneName);
                }
                while (pendingDestroys.Count > 0)
                {
                    Object[] list = pendingDestroys.ToArray();
                    pendingDestroys.Clear();
                    foreach (Object o in list)
                    {
                        DestroyNow(o);
                    }
                }
            }
            finally
            {
                inFrame = false;
            }
            frameEnded?.Invoke();
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Component component in components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour.awoken && !behaviour.started && !behaviour.destroyed
                        && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    {
                        any = true;
                        behaviour.started = true;
                        Send(behaviour, "Start");
                    }
                }
            }
        }

        static void RunUpdates()
        {
            List<MonoBehaviour> snapshot = new List<MonoBehaviour>();
            foreach (Component component in components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy
                    && FindMessage(behaviour.GetType(), "Update", null) != null)
                {
                    snapshot.Add(behaviour);
                }
            }
            foreach (MonoBehaviour behaviour in snapshot)
            {
                if (!behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update");
                }
            }
        }

        // ---- lifecycle ----

        // Awake, then OnEnable if still active and enabled
        internal static void Wake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken)
            {
                return;
            }
            behaviour.awoken = true;
            Send(behaviour, "Awake");
            if (!behaviour.destroyed && !behaviour.live && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.live = true;
                Send(behaviour, "OnEnable");
            }
        }

        // After a change of activeSelf or parent: wake or enable what became active, disable what became inactive
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (!wasActive && isActive && !building)
            {
                Activated(go);
            }
            else if (wasActive && !isActive)
            {
                List<MonoBehaviour> behaviours = Behaviours(go);
                Disable(behaviours);
            }
        }

        // Their coroutines stop; the enabled ones get OnDisable
        static void Disable(List<MonoBehaviour> behaviours)
        {
            StopCoroutines(behaviours);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.live)
                {
                    behaviour.live = false;
                    Send(behaviour, "OnDisable");
                }
            }
        }

        // Parent before children: never-woken components wake, woken enabled ones get OnEnable
        internal static void Activated(GameObject root)
        {
            foreach (MonoBehaviour behaviour in Behaviours(root))
            {
                if (behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!behaviour.awoken)
                {
                    Wake(behaviour);
                }
                else if (behaviour.enabled && !behaviour.live)
                {
                    behaviour.live = true;
                    Send(behaviour, "OnEnable");
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken || behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (behaviour.enabled && !behaviour.live)
            {
                behaviour.live = true;
                Send(behaviour, "OnEnable");
            }
            else if (!behaviour.enabled && behaviour.live)
            {
                behaviour.live = false;
                Send(behaviour, "OnDisable");
            }
        }

        // The MonoBehaviours of an object and its children, parent first
        static List<MonoBehaviour> Behaviours(GameObject root)
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject go in Subtree(root))
            {
                foreach (Component component in go.components)
                {
                    if (component is MonoBehaviour)
                    {
                        found.Add((MonoBehaviour)component);
                    }
                }
            }
            return found;
        }

        static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> found = new List<GameObject> { root };
            for (int i = 0; i < found.Count; i++)
            {
                foreach (Transform child in found[i].transform.children)
                {
                    found.Add(child.gameObject);
                }
            }
            return found;
        }

        // ---- destroying ----

        // A GameObject goes with its children and components: OnDisable, OnDestroy (woken ones), detached, out of the scene
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> gameObjects = Subtree(go);
                List<MonoBehaviour> behaviours = Behaviours(go);
                Disable(behaviours);
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (behaviour.awoken)
                    {
                        Send(behaviour, "OnDestroy");
                    }
                }
                go.transform.Attach(null);
                foreach (GameObject g in gameObjects)
                {
                    g.destroyed = true;
                    objects.Remove(g);
                    foreach (Component component in g.components)
                    {
                        component.destroyed = true;
                        components.Remove(component);
                    }
                }
                return;
            }
            Component destroyedComponent = obj as Component;
            if (destroyedComponent is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (destroyedComponent is MonoBehaviour)
            {
                MonoBehaviour behaviour = (MonoBehaviour)destroyedComponent;
                Disable(new List<MonoBehaviour> { behaviour });
                if (behaviour.awoken)
                {
                    Send(behaviour, "OnDestroy");
                }
            }
            if (destroyedComponent != null)
            {
                destroyedComponent.gameObject.components.Remove(destroyedComponent);
                components.Remove(destroyedComponent);
            }
            obj.destroyed = true;
        }

        // ---- messages ----

        // Found by name at any access level, the most derived declaration first; cached per type
        static MethodInfo FindMessage(Type type, string message, Type argument)
        {
            if (messageCache.TryGetValue((type, message), out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    bool fits = argument == null ? parameters.Length == 0 : parameters.Length == 1 && parameters[0].ParameterType == argument;
                    if (method.Name == message && fits)
                    {
                        found = method;
                        break;
                    }
                }
            }
            messageCache[(type, message)] = found;
            return found;
        }

        // An exception is printed and the frame goes on, as in Unity
        internal static void Send(MonoBehaviour behaviour, string message, Object argument = null)
        {
            bool withArgument = !ReferenceEquals(argument, null);
            MethodInfo method = FindMessage(behaviour.GetType(), message, withArgument ? typeof(Collider2D) : null);
            if (method == null)
            {
                return;
            }
            try
            {
                // The return value is dropped, so a Start declared as IEnumerator never runs its
                // body, whereas Unity runs such a Start as a coroutine.
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, withArgument ? new object[] { argument } : null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (ReferenceEquals(coroutine.owner, owner) && coroutine.routine == routine)
                {
                    coroutine.done = true;
                }
            }
        }

        static void StopCoroutines(List<MonoBehaviour> owners)
        {
            HashSet<MonoBehaviour> set = new HashSet<MonoBehaviour>(owners);
            foreach (Coroutine coroutine in coroutines)
            {
                if (set.Contains(coroutine.owner))
                {
                    coroutine.done = true;
                }
            }
        }

        // Runs the routine to its next yield and notes what it waits for
        static void Advance(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutine.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                coroutine.done = true;
                return;
            }
            object current = coroutine.routine.Current;
            coroutine.yieldFrame = Time.frameCount;
            coroutine.realtime = current is WaitForSecondsRealtime;
            // Any other yielded value, a Coroutine or an IEnumerator included, waits one frame
            // only, unlike Unity, which waits for a yielded coroutine to finish.
            coroutine.until = double.MinValue;
            if (current is WaitForSeconds)
            {
                coroutine.until = Time.scaledTime + ((WaitForSeconds)current).seconds;
            }
            else if (current is WaitForSecondsRealtime)
            {
                coroutine.until = Time.realTime + ((WaitForSecondsRealtime)current).seconds;
            }
        }

        // A coroutine resumes no earlier than the frame after its yield; one whose object is inactive or destroyed ends
        static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.done)
                {
                    continue;
                }
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                    continue;
                }
                double now = coroutine.realtime ? Time.realTime : Time.scaledTime;
                if (Time.frameCount > coroutine.yieldFrame && now >= coroutine.until - 1e-6)
                {
                    Advance(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal int yieldFrame;
        internal bool realtime;
        internal double until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    // Waits in scaled time
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Waits in unscaled time
    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    // Fixed frames of Player.frameTime; deltaTime is that times timeScale
    public static class Time
    {
        internal static double scaledTime;
        internal static double realTime;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            unscaledDeltaTime = Player.frameTime;
            deltaTime = Player.frameTime * timeScale;
            scaledTime += deltaTime;
            realTime += unscaledDeltaTime;
            frameCount++;
        }
    }

    // Written to Console.Out at once, one line each
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(Text(message));
        }

        public static void Log(object message, Object context)
        {
            // The context is ignored; Unity uses it to point at the object in the Editor console.
            Log(message);
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + Text(message));
        }

        // "Error: Type: message (at Class.Method)"
        public static void LogException(Exception exception)
        {
            string at = exception.TargetSite == null ? "" : " (at " + exception.TargetSite.DeclaringType?.Name + "." + exception.TargetSite.Name + ")";
            Console.Out.WriteLine("Error: " + exception.GetType().Name + ": " + exception.Message + at);
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
