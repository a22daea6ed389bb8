// A stand-in for the Unity engine, not the engine itself: only the members that the game's
// scripts, the example and the tests call, doing plain work in memory. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed or missing object tests false, as Unity's does.
        public static implicit operator bool(Object exists)
        {
            return exists != null && !exists.destroyed && !(exists is Component component && component.gameObject.destroyed);
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.objects.Where(found => found.activeInHierarchy).Select(found => found.GetComponent<T>()).FirstOrDefault(found => found != null);
        }

        // Takes the object and its children out of the scene.
        public static void Destroy(GameObject gone)
        {
            // The object leaves the scene at once here, unlike Unity, where Destroy waits until
            // the end of the current frame.
            gone.transform.parent = null;
            foreach (Transform part in gone.GetComponentsInChildren<Transform>())
            {
                part.gameObject.destroyed = true;
                Engine.objects.Remove(part.gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(found => found.name == name && found.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // The object itself first, then its children.
        public IEnumerable<T> GetComponentsInChildren<T>() where T : Component
        {
            // Inactive children are included here, unlike Unity, which skips them unless
            // includeInactive is true.
            return components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>()));
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentsInChildren<T>().FirstOrDefault();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Only the parent's position is added here; the parent's rotation and scale are
            // ignored, unlike Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Finds a direct child by name, active or not.
        public Transform Find(string name)
        {
            // A name containing '/' is not split into a path here, unlike Unity's Transform.Find.
            return children.Find(child => child.name == name);
        }
    }

    public class MonoBehaviour : Component
    {
        // Runs at once up to the first yield, as Unity does.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            if (routine.MoveNext()) {
                Engine.coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            Engine.coroutines.Remove(coroutine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.time + time));
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }

    public class WaitForEndOfFrame
    {
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    public class Camera : Component
    {
        public float orthographicSize;
    }

    // A name, no pixels.
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    // A square box centred on the object, of the side the scene sets.
    public class Collider2D : Component
    {
        public float size = 1f;
    }

    // The speaker's stand-in: playing prints one line naming the sound.
    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop is called, unlike Unity, where it turns false when
            // the clip ends.
            isPlaying = true;
            Console.WriteLine("[sound] " + name);
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0f)
        {
        }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Equality is exact here, unlike Unity's Vector3 ==, which counts very close vectors as
        /// equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 vector && this == vector;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        /// <summary>
        /// The text leaves out z, which Unity's Vector3.ToString includes.
        /// </summary>
        public override string ToString() => $"({x:0.00}, {y:0.00})";

        // Lands exactly on the target once it is within reach.
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = (float)Math.Sqrt(toTarget.x * toTarget.x + toTarget.y * toTarget.y + toTarget.z * toTarget.z);
            if (distance <= maxDistanceDelta) {
                return target;
            }
            return current + toTarget * (maxDistanceDelta / distance);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double half = angle * Math.PI / 360.0;
            float sin = (float)Math.Sin(half);
            return new Quaternion { x = axis.x * sin, y = axis.y * sin, z = axis.z * sin, w = (float)Math.Cos(half) };
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> saved = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) => saved.TryGetValue(key, out object value) ? (int)value : defaultValue;
        public static string GetString(string key, string defaultValue) => saved.TryGetValue(key, out object value) ? (string)value : defaultValue;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void SetString(string key, string value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public int fontSize;
    }
}
