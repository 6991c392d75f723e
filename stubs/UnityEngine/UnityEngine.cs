// A plain stand-in for the Unity engine, not the engine: what the scripts call, Engine.Run and Frame,
// Input.Click and Animator.Play for the host. It prints what a player would see or hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    /// <summary>
    /// Marks the object at once; Unity defers destruction until after the current Update loop.
    /// </summary>
    public static void Destroy(Object obj) => obj.destroyed = true;
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value)
    {
        if (value != activeSelf)
            Console.WriteLine((value ? "show " : "hide ") + name);
        activeSelf = value;
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        Engine.Send(component, "Awake");
        return component;
    }

    public T GetComponent<T>() where T : Component => (T)components.FirstOrDefault(c => c is T && !c.destroyed);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    internal bool gone => destroyed || gameObject.destroyed;
    internal bool live => !gone && gameObject.activeSelf;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    // The world is flat: no parents, no children.
    public T GetComponentInChildren<T>() where T : Component => GetComponent<T>();
    public T GetComponentInParent<T>() where T : Component => GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Transform : Component
{
    public Vector3 position;

    public void Translate(Vector3 translation) => position += translation;
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
            Engine.coroutines.Add((this, routine));
    }
}

public class WaitForSeconds
{
    internal readonly float until;

    public WaitForSeconds(float seconds) => until = Engine.time + seconds;
}

public static class Engine
{
    public const float frameLength = 0.02f;
    static int frames;
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new();

    public static float time => frames * frameLength;

    public static void Run(float seconds)
    {
        for (float end = time + seconds - frameLength / 2; time < end;)
            Frame();
    }

    public static void Frame()
    {
        frames++;
        foreach (var script in Live<MonoBehaviour>().Where(s => !s.started))
        {
            script.started = true;
            Send(script, "Start");
        }
        Physics.SendTriggers();
        foreach (var script in Live<MonoBehaviour>())
            Send(script, "Update");
        foreach (var (owner, routine) in coroutines.ToArray())
            if (owner.gone || time + 1e-4f >= ((WaitForSeconds)routine.Current).until && !routine.MoveNext())
                coroutines.Remove((owner, routine));
        foreach (var agent in Live<AI.NavMeshAgent>())
            agent.Walk(frameLength);
        Input.pressed = false;
    }

    internal static List<T> Live<T>() where T : Component =>
        objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<T>().Where(c => c.live).ToList();

    internal static void Send(Component component, string message, params object[] args)
    {
        var method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method != null && component.live)
            method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 down => new(0, -1, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Random
{
    static System.Random random = new(0);

    public static void InitState(int seed) => random = new(seed);
    /// <summary>
    /// NextSingle stays below 1, so max never comes out; Unity's float Range can return max.
    /// </summary>
    public static float Range(float min, float max) => min + random.NextSingle() * (max - min);
    public static int Range(int min, int max) => random.Next(min, max);
}

public class Collider : Component
{
    public Vector3 size = new(1, 1, 1);
    public bool isTrigger;

    internal bool Overlaps(Collider other)
    {
        var apart = transform.position - other.transform.position;
        var reach = (size + other.size) * 0.5f;
        return Math.Abs(apart.x) < reach.x && Math.Abs(apart.y) < reach.y && Math.Abs(apart.z) < reach.z;
    }
}

/// <summary>
/// Empty: nothing moves the object by gravity or forces as in Unity; its presence only decides
/// which pairs raise trigger messages.
/// </summary>
public class Rigidbody : Component
{
}

// A ray straight down from its origin, as the top-down camera casts it.
public struct Ray
{
    public Vector3 origin;
}

public struct RaycastHit
{
    public Vector3 point;
    public Transform transform;
}

public static class Physics
{
    static HashSet<(Collider, Collider)> touching = new();

    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
    {
        hit = default;
        foreach (var box in Engine.Live<Collider>())
        {
            var apart = ray.origin - box.transform.position;
            float over = apart.y - box.size.y / 2;
            if (Math.Abs(apart.x) < box.size.x / 2 && Math.Abs(apart.z) < box.size.z / 2 && over >= 0 && over <= maxDistance)
            {
                maxDistance = over;
                hit = new RaycastHit { point = ray.origin + Vector3.down * over, transform = box.transform };
            }
        }
        return hit.transform != null;
    }

    // Pairs where one is a trigger and one of the two objects has a Rigidbody.
    internal static void SendTriggers()
    {
        var colliders = Engine.Live<Collider>();
        var now = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Select(b => (a, b))).Where(p => (p.a.isTrigger || p.b.isTrigger)
            && p.a.gameObject != p.b.gameObject && p.a.Overlaps(p.b) && (p.a.GetComponent<Rigidbody>() ?? p.b.GetComponent<Rigidbody>()) != null).ToHashSet();
        var before = touching;
        touching = now;
        foreach (var pair in now)
        {
            if (!before.Contains(pair))
                Tell(pair, "OnTriggerEnter");
            Tell(pair, "OnTriggerStay");
        }
        foreach (var pair in before)
            if (!now.Contains(pair) && pair.Item1.live && pair.Item2.live)
                Tell(pair, "OnTriggerExit");
    }

    static void Tell((Collider, Collider) pair, string message)
    {
        foreach (var (self, other) in new[] { pair, (pair.Item2, pair.Item1) })
            foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                Engine.Send(script, message, other);
    }
}

public class Camera : Component
{
    public static Camera main;

    /// <summary>
    /// The last camera to wake becomes main, whatever its tag; Unity picks an enabled camera tagged
    /// MainCamera.
    /// </summary>
    void Awake() => main = this;

    // The screen point (x, y) looks down at world (x, z).
    public Ray ScreenPointToRay(Vector3 point) => new Ray { origin = new(point.x, transform.position.y, point.y) };
}

public static class Input
{
    public static Vector3 mousePosition;
    internal static bool pressed;

    public static void Click(float x, float y) => (mousePosition, pressed) = (new(x, y, 0), true);
    /// <summary>
    /// Only button 0 is ever down here; Unity also reports buttons 1 and 2.
    /// </summary>
    public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
}

public class Animator : Component
{
    readonly Dictionary<string, bool> bools = new();
    string state = "";

    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
    /// <summary>
    /// Only prints; unlike Unity, no trigger parameter is set for transitions to consume.
    /// </summary>
    public void SetTrigger(string name) => Console.WriteLine(gameObject.name + " trigger " + name);
    // Set by the host, in place of the animation clips.
    public void Play(string stateName) => state = stateName;
    /// <summary>
    /// layerIndex is ignored, so every layer reports the state last given to Play.
    /// </summary>
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
}

public struct AnimatorStateInfo
{
    internal string state;

    public bool IsName(string name) => state == name;
}

public class StateMachineBehaviour
{
}

public class AudioClip : Object
{
    public AudioClip(string name) => this.name = name;
}

public class AudioSource : Component
{
    public AudioClip clip;
    public float pitch = 1;

    public void Play() => Console.WriteLine("sound " + clip.name);
    public void Stop() => Console.WriteLine("stop " + clip.name);
    public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound " + clip.name);
}

public class Renderer : Component
{
    Material own;

    /// <summary>
    /// Write-only and stores nothing; Unity's enabled can be read back and really hides the
    /// renderer.
    /// </summary>
    public bool enabled { set => Console.WriteLine((value ? "show " : "hide ") + gameObject.name + " body"); }
    public Material material => own ??= new Material { owner = gameObject.name };
}

public class MeshRenderer : Renderer
{
}

public class SkinnedMeshRenderer : Renderer
{
}

public class Material
{
    internal string owner;

    /// <summary>
    /// Write-only: it prints the color without storing it, while a Unity material keeps it.
    /// </summary>
    public Color color { set => Console.WriteLine(owner + " turns " + value); }
}

public struct Color
{
    public float r, g, b, a;

    public static Color green => new Color { g = 1, a = 1 };
    /// <summary>
    /// Prints plain numbers, RGBA(0, 1, 0, 1) for green; Unity prints three decimals.
    /// </summary>
    public override string ToString() => FormattableString.Invariant($"RGBA({r}, {g}, {b}, {a})");
}
