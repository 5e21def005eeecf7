// Stands in for the Unity engine's frame loop (stand-in only, for the example and the tests):
// Start, Update and OnGUI by name, then the animators, then the Invokes that are due.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly List<(float due, MonoBehaviour target, string method)> invokes =
            new List<(float, MonoBehaviour, string)>();

        /// <summary>Empties the scene and sets the clock, the volume, the prefs and the selection back.</summary>
        public static void Reset()
        {
            GameObject.Scene.Clear();
            invokes.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            AudioListener.volume = 1;
            PlayerPrefs.DeleteAll();
            UnityEngine.EventSystems.EventSystem.current = null;
        }

        /// <summary>The game objects in the scene, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> Objects => GameObject.Scene;

        public static void Frame(float step)
        {
            Time.deltaTime = step;
            Time.time += step;
            var behaviours = GameObject.Scene.Where(x => x.activeInHierarchy)
                .SelectMany(x => x.GetComponents().OfType<MonoBehaviour>())
                .Where(x => x.enabled).ToList();
            foreach (var b in behaviours.Where(x => !x.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours)
                Call(b, "Update");
            foreach (var b in behaviours)
                Call(b, "OnGUI");
            foreach (var animator in GameObject.Scene.Where(x => x.activeInHierarchy)
                         .SelectMany(x => x.GetComponents().OfType<Animator>()).ToList())
            {
                try
                {
                    animator.Step();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            var due = invokes.Where(x => x.due <= Time.time).ToList();
            foreach (var invoke in due)
            {
                invokes.Remove(invoke);
                Call(invoke.target, invoke.method);
            }
        }

        /// <summary>Runs frames of the given step until that much game time has passed.</summary>
        public static void Run(float seconds, float step)
        {
            int frames = (int)Math.Round(seconds / step);
            for (int i = 0; i < frames; i++)
                Frame(step);
        }

        internal static void Schedule(MonoBehaviour target, string method, float delay)
        {
            invokes.Add((Time.time + delay, target, method));
        }

        static void Call(MonoBehaviour target, string method)
        {
            var m = target.GetType().GetMethod(method, Instance, null, Type.EmptyTypes, null);
            if (m == null)
                return;
            // As in Unity, an exception is logged and the frame goes on.
            try
            {
                m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }
}
