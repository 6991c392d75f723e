// A plain stand-in for the Unity engine, not the engine: what the game's scripts call, and Engine.Run,
// Engine.Frame, Input.Click and Animator.Play for the host. It prints what a player sees or hears.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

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
    public bool CompareTag(string tag) => this.tag == tag;
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    internal bool gone => destroyed || gameObject.destroyed;
    internal bool live => !gone && gameObject.activeSelf;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    // The world is flat: no object has a parent or children.
    public T GetComponentInChildren<T>() where T : Component => GetComponent<T>();
    public T GetComponentInParent<T>() where T : Component => GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
}

public class Transform : Component
{
    public Vector3 position;

    public void Translate(Vector3 translation) => position += translation;
}

public class MonoBehaviour : Component
{
    internal bool started;

    // Runs at once up to the first yield.
    public void StartCoroutine(IEnumerator routine)
    {
        var coroutine = new Coroutine { owner = this, routine = routine };
        Engine.coroutines.Add(coroutine);
        coroutine.Step();
    }
}

class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float until;
    internal bool done;

    internal void Step()
    {
        done = !routine.MoveNext();
        until = Engine.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Engine
{
    public const float frameLength = 0.02f;
    static int frames;
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Coroutine> coroutines = new();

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
        // A wait resumes on the first frame at or past its time.
        foreach (var coroutine in coroutines.ToArray())
            if (!coroutine.done && !coroutine.owner.gone && time + 1e-4f >= coroutine.until)
                coroutine.Step();
        coroutines.RemoveAll(c => c.done || c.owner.gone);
        foreach (var agent in Live<AI.NavMeshAgent>())
            agent.Walk(frameLength);
        Input.pressed = false;
    }

    internal static List<T> Live<T>() where T : Component =>
        objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<T>().Where(c => c.live).ToList();

    // Calls a message by name, private ones too, while its component is alive on an active object.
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
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Random
{
    static System.Random random = new(0);

    public static void InitState(int seed) => random = new(seed);
    public static float Range(float min, float max) => min + random.NextSingle() * (max - min);
    public static int Range(int min, int max) => random.Next(min, max);
}

// A box of the given size around its object's position.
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
        foreach (var collider in Engine.Live<Collider>())
        {
            Vector3 centre = collider.transform.position, half = collider.size * 0.5f;
            float top = centre.y + half.y, distance = ray.origin.y - top;
            if (Math.Abs(ray.origin.x - centre.x) < half.x && Math.Abs(ray.origin.z - centre.z) < half.z && distance >= 0 && distance <= maxDistance)
            {
                maxDistance = distance;
                hit = new RaycastHit { point = new(ray.origin.x, top, ray.origin.z), transform = collider.transform };
            }
        }
        return hit.transform != null;
    }

    // A pair sends messages while one of them is a trigger and one of the two objects has a Rigidbody.
    internal static void SendTriggers()
    {
        var colliders = Engine.Live<Collider>();
        var now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < colliders.Count; i++)
            foreach (var b in colliders.Skip(i + 1))
            {
                var a = colliders[i];
                if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b)
                    && (a.GetComponent<Rigidbody>() ?? b.GetComponent<Rigidbody>()) != null)
                    now.Add((a, b));
            }
        var before = touching;
        touching = now;
        foreach (var pair in now.ToArray())
        {
            if (!before.Contains(pair))
                Tell(pair, "OnTriggerEnter");
            Tell(pair, "OnTriggerStay");
        }
        foreach (var pair in before)
            if (!now.Contains(pair) && pair.Item1.live && pair.Item2.live)
                Tell(pair, "OnTriggerExit");
    }

    // Sends to every script on both objects, each given the other's collider.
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

    void Awake() => main = this;

    // The screen point (x, y) looks straight down at world (x, z).
    public Ray ScreenPointToRay(Vector3 point) => new Ray { origin = new(point.x, transform.position.y, point.y) };
}

public static class Input
{
    public static Vector3 mousePosition;
    internal static bool pressed;

    // The host presses the left button at a screen point, for the next frame.
    public static void Click(float x, float y) => (mousePosition, pressed) = (new(x, y, 0), true);
    public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
}

public class Animator : Component
{
    readonly Dictionary<string, bool> bools = new();
    string state = "";

    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
    public void SetTrigger(string name) => Console.WriteLine(gameObject.name + " trigger " + name);
    // The host sets the playing state, standing in for the animation clips.
    public void Play(string stateName) => state = stateName;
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

// A blank placeholder with a name.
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

    public Color color { set => Console.WriteLine(owner + " turns " + value); }
}

public struct Color
{
    public float r, g, b, a;

    public static Color green => new Color { g = 1, a = 1 };
    public override string ToString() => FormattableString.Invariant($"RGBA({r}, {g}, {b}, {a})");
}
