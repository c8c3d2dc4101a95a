// Stand-in for the Unity engine: what the game's scripts call, and Host, which runs a scene's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public class Object
{
    internal virtual bool dead => false;
    public static bool operator ==(Object a, Object b) => a is null || a.dead ? b is null || b.dead : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>
    /// Unlike Unity, the copy is always active even when the source is inactive, its components are
    /// shallow copies still referencing the source's objects, and children are not copied.
    /// </summary>
    public static GameObject Instantiate(GameObject source, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        foreach (var c in source.components)
        {
            var k = (Component)c.MemberwiseClone();
            k.gameObject = copy;
            copy.components.Add(k);
        }
        return copy;
    }

    /// <summary>
    /// Takes effect at once here, removing the object and its children from the scene, whereas
    /// Unity destroys at the end of the current frame.
    /// </summary>
    public static void Destroy(GameObject o)
    {
        o.destroyed = true;
        GameObject.scene.Remove(o);
        foreach (var child in o.transform.children) Destroy(child.gameObject);
    }
}

public class GameObject : Object
{
    internal static List<GameObject> scene = new();
    internal List<Component> components = new();
    internal bool destroyed;
    internal override bool dead => destroyed;
    public bool activeSelf = true;
    public string name, tag = "Untagged";
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        scene.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    /// <summary>
    /// The transform is not in the components list, so GetComponent&lt;Transform&gt;() gives null
    /// here, unlike Unity.
    /// </summary>
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() where T : Component =>
        GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

    public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
    public void SendMessage(string method, object value = null, SendMessageOptions options = 0)
    {
        bool received = false;
        foreach (var b in components.OfType<MonoBehaviour>().ToList()) received |= Host.Call(b, method, value);
        if (!received && options == 0) Debug.LogError("SendMessage " + method + " has no receiver!");
    }

    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.activeSelf && g.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject;
    internal override bool dead => gameObject.destroyed;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    internal List<Transform> children = new();
    /// <summary>
    /// Setting a parent here only records the child: there is no getter, the old parent keeps the
    /// child, and the child does not follow later moves of its parent as it would in Unity.
    /// </summary>
    public Transform parent { set => value.children.Add(this); }
    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

    public void LookAt(Transform target)
    {
        var d = (System.Numerics.Vector3)target.position - position;
        rotation = Quaternion.Euler(-MathF.Atan2(d.Y, MathF.Sqrt(d.X * d.X + d.Z * d.Z)) * Quaternion.degrees, MathF.Atan2(d.X, d.Z) * Quaternion.degrees, 0);
    }
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    internal int state; // 0 new, 1 awake, 2 started
    internal bool live => this != null && gameObject.activeSelf;
    public void StartCoroutine(IEnumerator routine) => Host.Step(new(this, routine), true);
    public void StartCoroutine(string method, object value) => StartCoroutine((IEnumerator)GetType().GetMethod(method, Host.any).Invoke(this, new[] { value }));
    public void Invoke(string method, float time) => Host.Step(new(this, Later(method, time), true), true);

    IEnumerator Later(string method, float time)
    {
        yield return new WaitForSeconds(time);
        Host.Call(this, method);
    }

    public void StopAllCoroutines()
    {
        foreach (var r in Host.routines) r.stopped |= r.owner == this && !r.invoked;
        Host.routines.RemoveAll(r => r.stopped);
    }
}

public class Collider : Component { }
public class SphereCollider : Collider { public float radius = 0.5f; }
public class AudioClip : Object { }
public class WaitForSeconds(float seconds) { internal float seconds = seconds; }
public class TextAreaAttribute(int minLines, int maxLines) : Attribute { }

public class LineRenderer : Component
{
    readonly Vector3[] points = new Vector3[2];
    public void SetPosition(int index, Vector3 position) => points[index] = position;
    public Vector3 GetPosition(int index) => points[index];
}

public class Animator : Behaviour
{
    public float speed = 1;
    readonly Dictionary<string, bool> bools = new();
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

// Plays nothing: it only tells whether it is playing.
public class AudioSource : Behaviour
{
    public bool isPlaying;
    public void PlayOneShot(AudioClip clip) => Play();
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

/// <summary>
/// Always returns a new shader, where Unity returns null for a name it cannot find.
/// </summary>
public class Shader { public static Shader Find(string name) => new(); }

public class Material
{
    public Shader shader;
    readonly Dictionary<string, float> floats = new();
    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats.GetValueOrDefault(name);
}

public class MeshRenderer : Component { Material own; public Material material => own ??= new(); }

public static class Time { public static float time, deltaTime; }

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Log("Error: " + message);
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, int> ints = new();
    public static void SetInt(string key, int value) => ints[key] = value;
    public static int GetInt(string key) => ints.GetValueOrDefault(key);
}

public static class Host
{
    internal record Routine(MonoBehaviour owner, IEnumerator body, bool invoked = false) { public float at; public bool stopped; }
    internal static List<Routine> routines = new();
    internal const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Frame(float deltaTime)
    {
        var waiting = routines.ToList();
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        var all = GameObject.scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        foreach (var b in all.Where(b => b.state == 0 && b.live)) { b.state = 1; Call(b, "Awake"); }
        foreach (var b in all.Where(b => b.state == 1 && b.enabled && b.live)) { b.state = 2; Call(b, "Start"); }
        foreach (var b in all.Where(b => b.state == 2 && b.enabled && b.live)) Call(b, "Update");
        foreach (var r in waiting.Where(r => !r.stopped && r.owner.live && r.at <= Time.time)) Step(r, false);
    }

    public static void Clear()
    {
        GameObject.scene.Clear();
        routines.Clear();
    }

    internal static void Step(Routine r, bool first)
    {
        if (first) routines.Add(r);
        if (!r.body.MoveNext() || r.stopped) routines.Remove(r);
        else r.at = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
    }

    // Calls a method of any access by name; false when there is none.
    internal static bool Call(MonoBehaviour b, string method, object value = null)
    {
        var m = b.GetType().GetMethod(method, any);
        m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
        return m != null;
    }
}
