// A plain stand-in for the Unity engine, which can't be had here: only the members that the game
// and the example call. Engine.Frame plays one frame of Unity's loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static List<GameObject> world = new();

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        foreach (var b in Object.FindObjectsOfType<MonoBehaviour>()) {
            if (b && b.enabled) {
                if (!b.started) {
                    b.started = true;
                    b.Call("Start");
                }
                b.Call("Update");
            }
        }
        foreach (var agent in Object.FindObjectsOfType<AI.NavMeshAgent>()) {
            agent.Step();
        }
    }
}

public class Object
{
    internal bool destroyed;
    public virtual string name { get; set; }

    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    /// <summary>
    /// Unlike Unity, which destroys at the end of the frame and also accepts a lone component, this
    /// stub marks the object and every component under it at once, and casts its argument to
    /// GameObject, so passing a component throws.
    /// </summary>
    public static void Destroy(Object o)
    {
        foreach (var c in ((GameObject)o).GetComponentsInChildren<Component>()) {
            c.destroyed = c.gameObject.destroyed = true;
        }
    }

    public static T[] FindObjectsOfType<T>() where T : Object
    {
        return Engine.world.SelectMany(g => g.components).OfType<T>().Where(c => !c.destroyed).ToArray();
    }

    internal void Call(string method)
    {
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }
}

public class GameObject : Object
{
    internal List<Component> components = new();
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.world.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        c.Call("Awake");
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponentsInChildren<T>()
    {
        return components.OfType<T>().Concat(transform.children.SelectMany(t => t.GetComponentsInChildren<T>())).ToArray();
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

    public T GetComponentInParent<T>()
    {
        var c = GetComponent<T>();
        return c != null || transform.parent == null ? c : transform.parent.GetComponentInParent<T>();
    }
}

public class Transform : Component
{
    public Transform parent;
    public List<Transform> children = new();
    public Vector3 localPosition;
    public Quaternion localRotation;
    /// <summary>
    /// This is a fixed field here; in Unity, forward follows the rotation.
    /// </summary>
    public Vector3 forward = new Vector3(0, 0, 1);

    public Vector3 position {
        // Parent rotation and scale are ignored here, unlike Unity, where world position goes
        // through the parent's full transform.
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public void SetParent(Transform p)
    {
        var at = position;
        parent?.children.Remove(this);
        parent = p;
        p?.children.Add(this);
        position = at;
    }

    public void Translate(Vector3 v) => localPosition += v;
}

public class Behaviour : Component { public bool enabled = true; }
public class MonoBehaviour : Behaviour { internal bool started; }
public class Collider : Behaviour { }
public class AudioClip : Object { }
public class TextMesh : Component { public string text; }

// There is no sound device: nothing is played.
public class AudioSource : Behaviour
{
    public float pitch = 1;
    public void PlayOneShot(AudioClip clip) { }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => default;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
    public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt(MathF.Pow(a.x - b.x, 2) + MathF.Pow(a.y - b.y, 2) + MathF.Pow(a.z - b.z, 2));
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Vector2 { public float x, y; }
public struct Quaternion { public static Quaternion identity => default; }
public static class Time { public static float deltaTime; }

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
public static class Random { public static float Range(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min); }

public static class Physics
{
    /// <summary>
    /// Unity tests each collider's shape against the sphere; this stub checks only the distance to
    /// the collider's transform position.
    /// </summary>
    public static Collider[] OverlapSphere(Vector3 center, float radius)
    {
        return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && Vector3.Distance(c.transform.position, center) <= radius).ToArray();
    }
}

public static class Application { public static string streamingAssetsPath => AppContext.BaseDirectory + "StreamingAssets"; }

public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
