// A stand-in for the Unity engine's player loop, found only here: it holds the scene and runs it
// frame by frame, so that the game's scripts run as they would in a level.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string methodName, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static float time;

        /// <summary>
        /// Empties the scene for a new one.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            started.Clear();
            touching.Clear();
            time = 0f;
        }

        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds * 60f); frame++)
            {
                Step();
            }
        }

        /// <summary>
        /// One frame of 1/60 s: Start for new behaviours, Update, coroutines, trigger enters, then
        /// the Invoke calls whose time has come.
        /// </summary>
        public static void Step()
        {
            Time.deltaTime = 1f / 60f;
            time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(started.Add))
            {
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Call(behaviour, "Update");
            }
            // A yield of any kind resumes the next frame.
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && (!coroutine.owner || !coroutine.routine.MoveNext())) {
                    coroutines.Remove(coroutine);
                }
            }
            // As in Unity, every contact of the frame is found before any trigger enter runs.
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            Collider2D[] colliders = objects.Where(found => found.activeInHierarchy).SelectMany(found => found.components.OfType<Collider2D>()).ToArray();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Vector3 apart = colliders[i].transform.position - colliders[j].transform.position;
                    float reach = (colliders[i].size + colliders[j].size) / 2f;
                    if (Math.Abs(apart.x) >= reach || Math.Abs(apart.y) >= reach) {
                        touching.Remove((colliders[i], colliders[j]));
                    }
                    else if (touching.Add((colliders[i], colliders[j]))) {
                        entered.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((Collider2D first, Collider2D second) in entered)
            {
                Enter(first, second);
                Enter(second, first);
            }
            foreach (var due in invokes.Where(invoke => invoke.time <= time).ToArray())
            {
                invokes.Remove(due);
                if (due.owner) {
                    Call(due.owner, due.methodName);
                }
            }
        }

        private static void Enter(Collider2D self, Collider2D other)
        {
            if (self) {
                foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    Call(behaviour, "OnTriggerEnter2D", other);
                }
            }
        }

        private static MonoBehaviour[] Behaviours()
        {
            return objects.Where(found => found.activeInHierarchy).SelectMany(found => found.components.OfType<MonoBehaviour>()).ToArray();
        }

        private static void Call(MonoBehaviour behaviour, string methodName, params object[] arguments)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, arguments);
        }
    }
}
