// The Unity stand-in's own frame runner, for the host that plays the scenes: it holds the loaded scene, runs
// Start before a behaviour's first Update, Update every frame and each Invoke when its time has come.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(double due, MonoBehaviour target, string method)> invokes = new List<(double, MonoBehaviour, string)>();
        internal static KeyCode? heldKey;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrame;
        static Action<string> buildScene;

        internal static double Now => clock.Elapsed.TotalSeconds;

        /// <summary>Set by Application.Quit: the host ends the run.</summary>
        public static bool Quitting { get; internal set; }

        /// <summary>Every object of the loaded scene, in the order they were made, inactive ones too.</summary>
        public static IEnumerable<GameObject> Objects => objects.ToList();

        /// <summary>Starts a run afresh, with nothing in PlayerPrefs, on the scene that the host's builder makes.</summary>
        public static void Start(Action<string> sceneBuilder, string scene)
        {
            buildScene = sceneBuilder;
            Quitting = false;
            PlayerPrefs.values.Clear();
            Load(scene);
            lastFrame = Now;
        }

        internal static void Load(string scene)
        {
            objects.Clear();
            invokes.Clear();
            buildScene(scene);
        }

        /// <summary>Runs one frame, with that key pressed down in it.</summary>
        public static void Frame(KeyCode? key = null)
        {
            heldKey = key;
            Time.deltaTime = (float)(Now - lastFrame);
            lastFrame = Now;
            foreach (GameObject go in Objects.Where(go => go.activeInHierarchy))
                foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start");
                    }
                    Call(behaviour, "Update");
                }
            foreach (var invoke in invokes.Where(invoke => invoke.due <= Now).OrderBy(invoke => invoke.due).ToList())
            {
                invokes.Remove(invoke);
                Call(invoke.target, invoke.method);
            }
            heldKey = null;
        }

        /// <summary>Runs frames for that many seconds of real time, or until the game quits.</summary>
        public static void Run(double seconds)
        {
            double end = Now + seconds;
            while (Now < end && !Quitting)
            {
                Thread.Sleep(10);
                Frame();
            }
        }

        /// <summary>Calls a script's method by name, as the engine does, and logs what it throws.</summary>
        internal static void Call(object target, string method)
        {
            try
            {
                target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
