// A plain stand-in for the Unity engine, which can't run here: only the members that the scripts
// in src/ use, each doing the plain work, and Engine, the loop that Unity runs around them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    // A new object of the original's name, at that place and turn.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = new GameObject(original.name);
        copy.transform.position = position;
        copy.transform.eulerAngles = rotation.eulerAngles;
        return copy;
    }

    // The object is removed at the end of the frame.
    public static void Destroy(GameObject obj)
    {
        obj.destroyed = true;
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool destroyed;
    public readonly Transform transform;
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.Objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        Engine.Call(component, "Awake");
        return component;
    }

    // The active object of that name in the scene.
    public static GameObject Find(string name) => Engine.Objects.Find(o => o.name == name && o.activeSelf);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
    public Vector3 eulerAngles;
    private readonly List<Transform> children = new List<Transform>();

    public void SetParent(Transform parent) => parent.children.Add(this);

    public Transform GetChild(int index) => children[index];
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);

    public static void print(object message) => Console.WriteLine(message);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x; this.y = y; this.z = z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override bool Equals(object other) => other is Vector3 v && this == v;
    public override int GetHashCode() => (x, y, z).GetHashCode();
    public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";

    // Lands exactly on the target once it is within one step.
    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
        float distance = MathF.Sqrt(dx * dx + dy * dy + dz * dz);
        if (distance <= maxDistanceDelta)
        {
            return target;
        }
        float k = maxDistanceDelta / distance;
        return new Vector3(current.x + dx * k, current.y + dy * k, current.z + dz * k);
    }
}

// Holds the Euler angles it was made from.
public struct Quaternion
{
    public Vector3 eulerAngles;
    public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    public static Quaternion identity => default;
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public static class Random
{
    private static readonly System.Random generator = new System.Random();

    // The maximum is left out.
    public static int Range(int min, int max) => generator.Next(min, max);
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Animator : Component
{
    public float speed = 1;
    private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
}

public static class AudioListener
{
    public static float volume = 1;
}

public class AudioSource : Component
{
    public bool mute;
}

public class Collider2D : Component
{
}

public static class Input
{
    // The device's tilt, which the host sets.
    public static Vector3 acceleration;
}

// Kept in memory.
public static class PlayerPrefs
{
    private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
    public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
    public static void SetInt(string key, int value) => values[key] = value;
    public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
    public static void SetFloat(string key, float value) => values[key] = value;
    public static void DeleteAll() => values.Clear();
}

public static class Application
{
    // The last address opened, for the host to read back.
    public static string openedURL;

    public static void OpenURL(string url)
    {
        openedURL = url;
        Console.WriteLine("Opened " + url);
    }
}

/// <summary>
/// The host's loop, as Unity runs it. The scripts' messages are private, so they are called
/// by reflection.
/// </summary>
public static class Engine
{
    public static readonly List<GameObject> Objects = new List<GameObject>();
    private static readonly List<(IEnumerator steps, float due)> routines = new List<(IEnumerator, float)>();
    private static float now;

    internal static void Call(Component target, string message, params object[] args) =>
        target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);

    // Runs a coroutine up to its next WaitForSeconds.
    internal static void Run(IEnumerator steps)
    {
        if (steps.MoveNext())
        {
            routines.Add((steps, now + ((steps.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        now += deltaTime;
        List<MonoBehaviour> behaviours = Objects.Where(o => o.activeSelf && !o.destroyed)
            .SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        foreach (MonoBehaviour behaviour in behaviours)
        {
            Call(behaviour, "Update");
        }
        foreach (var routine in routines.FindAll(r => r.due <= now))
        {
            routines.Remove(routine);
            Run(routine.steps);
        }
        Objects.RemoveAll(o => o.destroyed);
    }

    // Calls the target's OnTriggerEnter2D with the other's Collider2D.
    public static void Trigger(GameObject target, GameObject other)
    {
        foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
        {
            Call(behaviour, "OnTriggerEnter2D", other.GetComponent<Collider2D>());
        }
    }

    // Drops the objects and coroutines of the scene before.
    internal static void Clear()
    {
        Objects.Clear();
        routines.Clear();
    }
}
