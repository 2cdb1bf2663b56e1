// Stand-in for the Unity 4 engine, which can't run here: only the members that the scripts in src/
// call, and Engine, the host's part (a fresh world, level loads and the frame loop).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z)
    {
        public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return a + b * -1; }
        public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
    }

    // Nothing here rotates, so a rotation holds no value.
    public struct Quaternion { }

    public record struct Color(float r, float g, float b, float a);

    public record struct Rect(float x, float y, float width, float height);

    public class Object
    {
        internal bool destroyed;

        public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }

        public static void Destroy(Object o)
        {
            // The object counts as gone at once here. Unity destroys it only after the current
            // frame's updates, so it still tests true until then.
            o.destroyed = true;
            if (o is GameObject g)
                foreach (Component c in g.components) c.destroyed = true;
            if (o is Component component)
                component.gameObject.components.Remove(component);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            (o as GameObject ?? ((Component)o).gameObject).keep = true;
        }

        // The copy is active, as a prefab's is, and each of its components is a copy too.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied here. Unity's Instantiate also copies a lone
            // component or any other object.
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.components.Clear();
            foreach (Component c in source.components) copy.Attach(c.Copy());
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true, keep;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy { get { return active && !destroyed; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new() { return (T)Attach(new T()); }

        internal Component Attach(Component c)
        {
            components.Add(c);
            c.gameObject = this;
            if (c is MonoBehaviour b)
            {
                b.started = false;
                Engine.Send(b, "Awake");
            }
            return c;
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// Always (0, 0, 1) here. Unity's forward turns with the rotation.
        /// </summary>
        public Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public void Translate(Vector3 translation) { position = position + translation; }
    }

    // A box the size of its object's localScale, centred on its position.
    public class Collider : Component { }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy.material = new Material { color = material.color, mainTexture = material.mainTexture };
            return copy;
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public readonly int width, height;
        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // Coordinates outside the texture wrap, as in the engine's default repeat mode.
        public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }

        public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }

        /// <summary>
        /// Empty here. In Unity, Apply uploads the texture's pixel changes to the graphics card.
        /// </summary>
        public void Apply() { }

        private int Index(int x, int y) { return (x % width + width) % width + (y % height + height) % height * width; }
    }

    public class MovieTexture : Texture
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only sets the flag here, with no frames decoded, while Unity plays the movie's frames
        /// and sound.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    // There is no sound device, so a sound plays until it is stopped.
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class GUIText : Behaviour
    {
        public string text;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public Color color;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector2 textureCoord;
    }

    public static class Physics
    {
        // The nearest box that the ray enters, skipping a box that holds the origin; textureCoord is
        // the hit point's x and y across the box.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.PositiveInfinity;
            foreach (Collider c in Engine.Colliders())
            {
                Vector3 min = c.transform.position - c.transform.localScale * 0.5f, max = min + c.transform.localScale;
                float enter = 0, exit = float.PositiveInfinity;
                bool inside = true;
                for (int k = 0; k < 3; k++)
                {
                    inside &= origin[k] > min[k] && origin[k] < max[k];
                    float t1 = (min[k] - origin[k]) / direction[k], t2 = (max[k] - origin[k]) / direction[k];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (inside || !(enter <= exit) || enter >= nearest)
                    continue;
                nearest = enter;
                Vector3 point = origin + direction * enter;
                hit.collider = c;
                hit.textureCoord = new Vector2((point.x - min.x) / (max.x - min.x), (point.y - min.y) / (max.y - min.y));
            }
            return nearest < float.PositiveInfinity;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1024 here. Unity gives the current window width.
        /// </summary>
        public static int width { get { return 1024; } }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        // The upper bound is left out.
        public static int Range(int min, int max) { return Engine.random.Next(min, max); }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to the host's output writer, where the tests count lines such as "collision",
        /// rather than to the Unity console.
        /// </summary>
        public static void Log(object message) { Engine.output.WriteLine(message); }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        // The level loads at the end of the current frame.
        public static void LoadLevel(int level) { Engine.nextLevel = level; }
    }

    /// <summary>
    /// The host's part: a fresh world, level loads, and frames that send the scripts their messages.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static System.Random random;
        internal static TextWriter output;
        internal static int nextLevel;
        private static Action<int> build;
        private static HashSet<(Collider, Collider)> touching;

        public static IEnumerable<GameObject> Objects { get { return objects; } }

        // Starts a world with no objects at time 0; builder makes the objects of a level.
        public static void Reset(float step, Action<int> builder, TextWriter log)
        {
            objects = new List<GameObject>();
            touching = new HashSet<(Collider, Collider)>();
            random = new System.Random();
            Time.time = 0;
            Time.deltaTime = step;
            nextLevel = -1;
            build = builder;
            output = log;
        }

        // Destroys every object not kept by DontDestroyOnLoad, then builds the level.
        public static void Load(int level)
        {
            foreach (GameObject o in objects)
                if (!o.keep) Object.Destroy(o);
            objects.RemoveAll(o => o.destroyed);
            nextLevel = -1;
            Application.loadedLevel = level;
            build(level);
            foreach (MonoBehaviour b in Behaviours())
                Send(b, "OnLevelWasLoaded", level);
        }

        public static void Frame()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (Live(b) && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Broadcast("FixedUpdate");
            Triggers();
            Broadcast("Update");
            Broadcast("OnGUI");
            Time.time += Time.deltaTime;
            objects.RemoveAll(o => o.destroyed);
            if (nextLevel >= 0)
                Load(nextLevel);
        }

        internal static List<Collider> Colliders()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider>().ToList();
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                SendLive(b, message);
        }

        private static bool Live(MonoBehaviour b)
        {
            return b && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void SendLive(MonoBehaviour b, string message, params object[] args)
        {
            if (Live(b) && b.started)
                Send(b, message, args);
        }

        // OnTriggerEnter on the first frame that two colliders overlap, OnTriggerStay after that.
        private static void Triggers()
        {
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<Collider> colliders = Colliders();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy || !Overlap(a, b))
                        continue;
                    string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                    now.Add((a, b));
                    SendAll(a.gameObject, message, b);
                    SendAll(b.gameObject, message, a);
                }
            }
            touching = now;
        }

        private static void SendAll(GameObject o, string message, Collider other)
        {
            foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().ToList())
                SendLive(m, message, other);
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position, size = a.transform.localScale + b.transform.localScale;
            return Math.Abs(d.x) * 2 < size.x && Math.Abs(d.y) * 2 < size.y && Math.Abs(d.z) * 2 < size.z;
        }
    }
}
