// Stand-in of the engine API, so that the game's scripts build and run here; it is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public struct Bounds
    {
        public Vector3 center, size;
    }

    public struct LayerMask
    {
        public int value;
    }

    public class SerializeField : Attribute
    {
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>
        /// Always Host.step, 0.02, in this stub; in Unity it is the last frame's duration outside
        /// FixedUpdate.
        /// </summary>
        public static float deltaTime => Host.step;
    }

    public static class Input
    {
        /// <summary>
        /// An unknown key name gives false here, while Unity throws an ArgumentException for it.
        /// </summary>
        public static bool GetKey(string name) => Host.keys.Contains(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random numbers = new System.Random();
        public static int Range(int min, int max) => numbers.Next(min, max);
    }

    public static class Application
    {
        public static void Quit() => Host.quitAsked = true;
    }

    public class Object
    {
        // A copy of the object with its children and components, as a new root at that position.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored in this stub; Unity applies it to the copy.
            var copy = original.Copy(null);
            copy.transform.position = position;
            return copy;
        }

        // The object leaves the scene at the end of the frame.
        public static void Destroy(GameObject obj) => Host.destroyed.Add(obj);

        internal Object Clone() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Any tag string works here and gives an empty array when nothing matches, while Unity
        /// throws for a tag not defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.scene.Where(g => g.tag == tag).ToArray();

        // This object and all below it, parents first.
        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this);

        internal GameObject Copy(Transform parent)
        {
            var copy = (GameObject)Clone();
            copy.components = components.Select(c => (Component)c.Clone()).ToList();
            copy.components.ForEach(c => c.gameObject = copy);
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.children = new List<Transform>();
            copy.transform.parent = parent;
            Host.scene.Add(copy);
            transform.children.ForEach(t => t.gameObject.Copy(copy.transform));
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.Tree().SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition, eulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        // In 2D only turns of 0 or 180 degrees about Y count: a half turn mirrors x.
        public Vector3 right => new Vector3((float)Math.Round(Math.Cos(eulerAngles.y * Math.PI / 180)) * (parent == null ? 1 : parent.right.x), 0);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.Turn(localPosition);
            set => localPosition = parent == null ? value : parent.Turn(value - parent.position);
        }

        public void Translate(Vector3 translation) => position += Turn(translation);

        Vector3 Turn(Vector3 v) => new Vector3(v.x * right.x, v.y, v.z);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(string methodName) => Host.Resume(this, (IEnumerator)Host.Call(this, methodName));
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material();
        // The blank placeholder sprite is one unit square.
        public Bounds bounds => new Bounds { center = transform.position, size = new Vector3(1, 1) };
    }

    public class SpriteRenderer : Renderer
    {
        public bool flipX;
    }

    public class Material
    {
        public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };
    }

    // A blank placeholder: the game has no art here.
    public class Sprite : Object
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> values = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetTrigger(string name) => values[name] = true;
    }
}
