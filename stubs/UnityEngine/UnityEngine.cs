// Stands in for the Unity engine: only the members the scripts call. It keeps the scene's objects
// and runs their frames; there is no rendering, physics, sound device or keyboard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

// The host's part, which Unity does itself: the scene's objects and the frames.
public static class Engine
{
    internal static List<GameObject> objects = new List<GameObject>();

    public static void NewScene()
    {
        objects.Clear();
        Time.timeScale = 1f;
    }

    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds * Time.timeScale;
        foreach (Component c in Object.FindObjectsOfType<Component>())
        {
            if (c is AudioSource a && a.isPlaying) a.time += seconds;
            if (c is MonoBehaviour m)
            {
                if (!m.started)
                {
                    m.started = true;
                    m.Send("Start");
                }
                m.Send("Update");
            }
        }
    }
}

public class Object
{
    public string name;

    public static T[] FindObjectsOfType<T>() where T : Object =>
        Engine.objects.SelectMany(g => g.components).OfType<T>().ToArray();

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static GameObject Instantiate(GameObject original)
    {
        var copy = new GameObject(original.name + "(Clone)");
        copy.components.Clear();
        foreach (Component c in original.components) copy.Add(c.Clone());
        return copy;
    }
}

public class GameObject : Object
{
    internal List<Component> components = new List<Component>();
    public bool activeSelf { get; private set; } = true;
    public Transform transform => GetComponent<Transform>();

    public GameObject(string name)
    {
        this.name = name;
        Add(new Transform());
        Engine.objects.Add(this);
    }

    internal void Add(Component c)
    {
        c.gameObject = this;
        components.Add(c);
        (c as MonoBehaviour)?.Send("Awake");
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T();
        Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public void SetActive(bool value) => activeSelf = value;
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    internal Component Clone() => (Component)MemberwiseClone();
}

public class MonoBehaviour : Component
{
    internal bool started;

    // Awake, Start and Update are private in the scripts, so Unity calls them by name.
    internal void Send(string message) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;

    public Vector3 forward
    {
        get
        {
            float x = rotation.eulerAngles.x * MathF.PI / 180f, y = rotation.eulerAngles.y * MathF.PI / 180f;
            return new Vector3(MathF.Sin(y) * MathF.Cos(x), -MathF.Sin(x), MathF.Cos(y) * MathF.Cos(x));
        }
    }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0f, 0f, 0f);
    public static Vector3 right => new Vector3(1f, 0f, 0f);
    public static Vector3 left => new Vector3(-1f, 0f, 0f);
    public static Vector3 up => new Vector3(0f, 1f, 0f);
    public static Vector3 down => new Vector3(0f, -1f, 0f);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

// Keeps a rotation as its Euler angles, each wrapped into 0-360 as Unity reports them.
public struct Quaternion
{
    public Vector3 eulerAngles { get; private set; }
    public static Quaternion identity => Euler(Vector3.zero);

    public static Quaternion Euler(Vector3 e) =>
        new Quaternion { eulerAngles = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z)) };

    private static float Wrap(float angle) => (angle % 360f + 360f) % 360f;
}

public class Camera : Component
{
    public static Camera main => Object.FindObjectOfType<Camera>();
}

// No physics: an arrow keeps the velocity it was given.
public class Rigidbody : Component
{
    public Vector3 velocity;
}

// A named blank placeholder.
public class AudioClip : Object
{
}

// No sound device: it records which clip plays and for how long.
public class AudioSource : Component
{
    public AudioClip clip;
    public float time;
    public bool isPlaying { get; private set; }

    public void Play()
    {
        time = 0f;
        isPlaying = true;
    }

    public void Stop() => isPlaying = false;
}

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float timeScale { get; set; } = 1f;
}

public static class Resources
{
    private static Dictionary<string, Object> assets = new Dictionary<string, Object>();

    // An asset handed over by the scene's builder leaves the scene, as a prefab is not in it.
    public static void Add(string path, GameObject asset)
    {
        assets[path] = asset;
        Engine.objects.Remove(asset);
    }

    public static Object Load(string path) => assets.GetValueOrDefault(path);
}

public enum KeyCode
{
    LeftShift
}

// No keyboard is attached.
public static class Input
{
    public static bool GetKeyDown(KeyCode key) => false;
}

public static class Random
{
}
