/*
 * Stand-in for the Unity engine: its frame loop, time, keys, scenes, application and log.
 * Engine.PlayFrame plays one frame as Unity's player would; SceneManager.Register names the code
 * that builds a scene's objects, as a scene file would hold them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        internal static bool inFrame;

        /// <summary>
        /// Presses the keys for this frame only. Every script on an active object gets its Start
        /// once, before its first Update, then its Update; then the coroutines go on to their next
        /// yield, and time moves on. A scene loaded during the frame takes over after it.
        /// </summary>
        public static void PlayFrame(params KeyCode[] keys)
        {
            Input.down = new HashSet<KeyCode>(keys);
            inFrame = true;
            List<MonoBehaviour> scripts = SceneManager.objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in scripts.Where(s => s.gameObject.activeInHierarchy))
                Call(script, "Update");
            foreach (IEnumerator routine in coroutines.ToList())
            {
                if (!Step(routine))
                    coroutines.Remove(routine);
            }
            Time.time += Time.deltaTime;
            inFrame = false;
            Input.down.Clear();
            if (SceneManager.pending != null)
                SceneManager.Open(SceneManager.pending);
        }

        private static void Call(MonoBehaviour script, string method)
        {
            MethodInfo found = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes);
            try
            {
                found?.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static bool Step(IEnumerator routine)
        {
            try
            {
                return routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        UpArrow, DownArrow, LeftArrow, RightArrow, Space, Return, Escape
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool anyKeyDown => down.Count > 0;
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string pending;

        /// <summary>
        /// Each object of the current scene, in the order it was made.
        /// </summary>
        public static IReadOnlyList<GameObject> sceneObjects => objects;

        public static event Action<string> sceneLoaded;

        public static void Register(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Called during a frame, the scene takes over once that frame ends; called between frames,
        /// at once. Either way its scripts start in the next frame.
        /// </summary>
        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
                Debug.Log("Scene '" + name + "' couldn't be loaded: no scene of that name is registered");
            else if (Engine.inFrame)
                pending = name;
            else
                Open(name);
        }

        internal static void Open(string name)
        {
            pending = null;
            objects.Clear();
            Engine.coroutines.Clear();
            scenes[name]();
            sceneLoaded?.Invoke(name);
        }
    }
}
