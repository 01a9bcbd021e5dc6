// Stand-in for the Unity engine: only the members the game's scripts call, plus the engine's own
// part (scenes by build index, the objects of the loaded scene and the frame step). It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Num = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    public struct Quaternion
    {
        internal Num.Quaternion q;

        public static Quaternion identity { get { return new Quaternion { q = Num.Quaternion.Identity }; } }

        public static Quaternion Euler(float x, float y, float z)
        {
            const float rad = MathF.PI / 180;
            return new Quaternion { q = Num.Quaternion.CreateFromYawPitchRoll(y * rad, x * rad, z * rad) };
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            return new Quaternion { q = Num.Quaternion.CreateFromAxisAngle(new Num.Vector3(axis.x, axis.y, axis.z), angle * MathF.PI / 180) };
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion { q = a.q * b.q }; }

        public static Vector3 operator *(Quaternion r, Vector3 v)
        {
            Num.Vector3 t = Num.Vector3.Transform(new Num.Vector3(v.x, v.y, v.z), r.q);
            return new Vector3(t.X, t.Y, t.Z);
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 min { get { return center - size * 0.5f; } }
        public Vector3 max { get { return center + size * 0.5f; } }

        public void Expand(float amount) { size = size + new Vector3(amount, amount, amount); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0, 1); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float Pow(float f, float p) { return MathF.Pow(f, p); }
        public static float Ceil(float f) { return MathF.Ceiling(f); }
        public static int CeilToInt(float f) { return (int)MathF.Ceiling(f); }
        public static int FloorToInt(float f) { return (int)MathF.Floor(f); }

        private static readonly int[] perm = Enumerable.Range(0, 256).OrderBy(i => (i * 167 + 13) % 256 ^ 0x5a).ToArray();

        // Gradient noise: a pseudo-random gradient at each lattice point, blended with a smooth curve.
        public static float PerlinNoise(float x, float y)
        {
            int xi = FloorToInt(x), yi = FloorToInt(y);
            float xf = x - xi, yf = y - yi;
            float u = Fade(xf), v = Fade(yf);
            float a = Lerp(Grad(xi, yi, xf, yf), Grad(xi + 1, yi, xf - 1, yf), u);
            float b = Lerp(Grad(xi, yi + 1, xf, yf - 1), Grad(xi + 1, yi + 1, xf - 1, yf - 1), u);
            return Clamp01((Lerp(a, b, v) + 1) / 2);
        }

        private static float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }

        private static float Grad(int xi, int yi, float x, float y)
        {
            int h = perm[(perm[xi & 255] + yi) & 255];
            return ((h & 1) == 0 ? x : -x) + ((h & 2) == 0 ? y : -y);
        }
    }

    public static class Random
    {
        private static readonly System.Random rng = new System.Random();

        public static int Range(int min, int max) { return rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (max - min) * rng.Next(0x1000001) / 0x1000000; }
    }

    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>()
        {
            return Engine.objects.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Makes a new empty object with only the name, the position, the rotation and the
            // original's scale; Unity's Instantiate copies every component and child as well.
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = ((GameObject)original).transform.localScale;
            return copy;
        }

        public static void DestroyImmediate(Object obj) { Engine.objects.Remove((GameObject)obj); }
    }

    public class GameObject : Object
    {
        public readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake is never called here, unlike Unity, which calls it when the component is
            // added; only Start, FixedUpdate and Update run, from Engine.Frame.
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.activeSelf && g.name == name); }

        public void SetActive(bool value) { activeSelf = value; }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;

        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

        public int childCount { get { return Engine.objects.Count(g => g.transform.parent == this); } }

        public Transform GetChild(int index) { return Engine.objects.Where(g => g.transform.parent == this).ElementAt(index).transform; }

        /// <summary>
        /// Both arguments only set parent: positions here are world positions that a parent never
        /// moves, unlike Unity.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays) { this.parent = parent; }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
    }

    public class Collider : Component
    {
        public Bounds bounds;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Moves at once, whereas Unity applies the move during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public class Camera : Component
    {
        /// <summary>
        /// Gives the first active Camera, whereas Unity uses the camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
    }

    public class Sprite : Object
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Runs the routine up to its first yield; the engine resumes it once a frame.
        public void StartCoroutine(IEnumerator routine)
        {
            // Yielded values are never read: a waiting routine resumes every frame, so
            // WaitForSeconds and the like do not wait here as they do in Unity.
            if (routine.MoveNext())
                Engine.routines.Add(routine);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Engine.Call(this, methodName));
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        public static readonly List<Touch> touches = new List<Touch>();

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Time
    {
        /// <summary>
        /// Fixed for every frame, whereas Unity measures the real frame time.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void LoadLevel(int index) { Engine.Load(index); }

        /// <summary>
        /// Only sets a flag that ends the input loop and the frame runs; Unity closes the
        /// application.
        /// </summary>
        public static void Quit() { Engine.quit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// The engine's own part: the scenes by build index, the objects of the loaded scene and the frame step.
    /// </summary>
    public static class Engine
    {
        public static readonly List<Action> scenes = new List<Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<IEnumerator> routines = new List<IEnumerator>();
        public static int level = -1;
        public static bool quit;

        public static void Load(int index)
        {
            objects.Clear();
            routines.Clear();
            level = index;
            scenes[index]();
        }

        // Start once on each new behaviour, then FixedUpdate and Update, then the coroutines of the frame before.
        public static void Frame()
        {
            IEnumerator[] waiting = routines.ToArray();
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in Behaviours())
                Call(b, "FixedUpdate");
            foreach (MonoBehaviour b in Behaviours())
                Call(b, "Update");
            foreach (IEnumerator r in waiting)
            {
                if (!r.MoveNext())
                    routines.Remove(r);
            }
        }

        private static MonoBehaviour[] Behaviours()
        {
            return objects.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        }

        internal static object Call(MonoBehaviour b, string method)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            return m == null ? null : m.Invoke(b, null);
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        /// <summary>
        /// A plain field: Unity's Slider clamps value to its range and raises onValueChanged.
        /// </summary>
        public float value;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text;
    }
}
