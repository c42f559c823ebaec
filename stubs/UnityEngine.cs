// Stand-in for the Unity engine (UnityEngine): only the members this game calls, plus Engine.Frame,
// the host's frame step. No rendering, no real physics: the host delivers contacts itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static List<GameObject> Objects = new List<GameObject>();
    internal static List<Routine> Routines = new List<Routine>();

    // One frame: time, rigidbodies, pending Starts, Updates, due Invokes and coroutines, tweens.
    public static void Frame(float seconds)
    {
        Time.unscaledDeltaTime = seconds;
        Time.deltaTime = seconds * Time.timeScale;
        Time.unscaledTime += seconds;
        Time.time += Time.deltaTime;
        foreach (Rigidbody rb in Live<Rigidbody>())
        {
            // No gravity is applied, unlike a default Unity Rigidbody; only forces added since the
            // last frame change the velocity.
            rb.velocity += rb.force * Time.deltaTime;
            rb.transform.position += rb.velocity * Time.deltaTime;
            rb.force = Vector3.zero;
        }
        List<MonoBehaviour> all = Live<MonoBehaviour>();
        foreach (MonoBehaviour m in all.Where(m => !m.started && m.enabled))
        {
            m.started = true;
            m.Call("Start");
        }
        foreach (MonoBehaviour m in all.Where(m => m.started && m.enabled && m.gameObject.activeInHierarchy))
        {
            m.Call("Update");
        }
        foreach (Routine r in Routines.ToArray())
        {
            if (Routines.Contains(r) && (r.realtime ? Time.unscaledTime : Time.time) >= r.due)
            {
                r.Step();
            }
        }
        DG.Tweening.DOTween.Step(Time.deltaTime, seconds);
    }

    static List<T> Live<T>()
    {
        return Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
    }
}

class Routine
{
    public MonoBehaviour owner;
    public IEnumerator steps;
    public bool realtime, invoke;
    public float due;

    public void Step()
    {
        Engine.Routines.Remove(this);
        if (!steps.MoveNext())
        {
            return;
        }
        // WaitForSeconds waits in scaled time; WaitForSecondsRealtime and null in unscaled time.
        WaitForSeconds scaled = steps.Current as WaitForSeconds;
        realtime = scaled == null;
        due = scaled != null ? Time.time + scaled.seconds : steps.Current is WaitForSecondsRealtime r
            ? Time.unscaledTime + r.seconds : MathF.BitIncrement(Time.unscaledTime);
        Engine.Routines.Add(this);
    }
}

public class Object
{
    public string name;

    /// <summary>
    /// A plain null check: unlike Unity, an object never reads as false after being destroyed.
    /// </summary>
    public static implicit operator bool(Object o) => o != null;

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        // The rotation argument is ignored here, while Unity applies it to the copy.
        T copy = Instantiate(original, (Transform)null);
        Of(copy).transform.position = position;
        return copy;
    }

    // Copies the original's GameObject with its children and components; fields that pointed into
    // the original's tree point into the copy.
    public static T Instantiate<T>(T original, Transform parent) where T : Object
    {
        Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        GameObject copy = Copy(Of(original), map);
        foreach (Component c in map.Values.OfType<Component>())
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object to))
                    {
                        f.SetValue(c, to);
                    }
                }
            }
        }
        copy.transform.SetParent(parent);
        return (T)map[original];
    }

    static GameObject Of(Object o) => o as GameObject ?? ((Component)o).gameObject;

    static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
    {
        GameObject c = new GameObject(g.name) { tag = g.tag, active = g.active };
        map[g] = c;
        map[g.transform] = c.transform;
        c.transform.position = g.transform.position;
        c.transform.localScale = g.transform.localScale;
        c.transform.eulerAngles = g.transform.eulerAngles;
        foreach (Component k in g.components.Where(k => !(k is Transform)))
        {
            Component n = (Component)k.MemberwiseClone();
            if (n is MonoBehaviour m)
            {
                m.awake = m.live = m.started = false;
            }
            map[k] = n;
            c.components.Add(n);
        }
        foreach (Transform child in g.transform.children)
        {
            Copy(child.gameObject, map).transform.Attach(c.transform);
        }
        return c;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new List<Component>();
    internal bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        components.Add(transform);
        Engine.Objects.Add(this);
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public GameObject gameObject => this;
    public bool CompareTag(string t) => tag == t;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value)
    {
        active = value;
        Sync();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        (c as MonoBehaviour)?.Sync();
        return c;
    }

    /// <summary>
    /// Unlike Unity's default, a message that no component handles is silently ignored rather than
    /// logged as an error.
    /// </summary>
    public void SendMessage(string method, object value)
    {
        foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
        {
            m.Call(method, value);
        }
    }

    // Runs Awake, OnEnable or OnDisable where this object and its children changed state.
    internal void Sync()
    {
        foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
        {
            m.Sync();
        }
        foreach (Transform child in transform.children.ToList())
        {
            child.gameObject.Sync();
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string t) => gameObject.CompareTag(t);
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awake, live, started;

    internal void Sync()
    {
        bool on = gameObject.activeInHierarchy;
        if (on && !awake)
        {
            awake = true;
            Call("Awake");
            on = gameObject.activeInHierarchy;
        }
        if (on != live)
        {
            live = on;
            if (!on)
            {
                Engine.Routines.RemoveAll(r => r.owner == this && !r.invoke);
            }
            Call(on ? "OnEnable" : "OnDisable");
        }
    }

    internal void Call(string method, object value = null)
    {
        MethodInfo mi = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        mi?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, mi.GetParameters().Length == 0 ? null : new[] { value }, null);
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        new Routine { owner = this, steps = routine }.Step();
        return new Coroutine();
    }

    public void Invoke(string method, float delay)
    {
        Engine.Routines.Add(new Routine { owner = this, invoke = true, due = Time.time + delay, steps = Later(method) });
    }

    IEnumerator Later(string method)
    {
        Call(method);
        yield break;
    }
}

public class Transform : Component
{
    Vector3 local, angles;
    public Vector3 localScale = Vector3.one;
    internal List<Transform> children = new List<Transform>();
    public Transform parent { get; private set; }
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    public Vector3 position
    {
        // World position is only the parent's position plus the local offset, without the parent's
        // rotation or scale that Unity applies.
        get => parent == null ? local : parent.position + local;
        set => local = parent == null ? value : value - parent.position;
    }

    public Vector3 eulerAngles
    {
        get => angles;
        set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
    }

    static float Wrap(float a)
    {
        a %= 360;
        return a < 0 ? a + 360 : a;
    }

    public void SetParent(Transform p)
    {
        Attach(p);
        gameObject.Sync();
    }

    internal void Attach(Transform p)
    {
        Vector3 world = position;
        parent?.children.Remove(this);
        parent = p;
        p?.children.Add(this);
        position = world;
    }

    public void SetAsLastSibling()
    {
        parent?.children.Remove(this);
        parent?.children.Add(this);
    }
}

public class Camera : Behaviour
{
    public float orthographicSize = 5;
    public int pixelWidth = 1080, pixelHeight = 1920;

    /// <summary>
    /// Maps points as if through an orthographic camera with no rotation, whatever the camera's
    /// settings.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        float k = 2 * orthographicSize / pixelHeight;
        return transform.position + new Vector3(p.x - pixelWidth / 2f, p.y - pixelHeight / 2f, p.z) * k;
    }
}

public static class Input
{
    public static Vector3 mousePosition;
}

public static class Time
{
    public static float timeScale = 1, deltaTime, unscaledDeltaTime, time, unscaledTime;
}

public static class PlayerPrefs
{
    /// <summary>
    /// Kept in memory only, so everything stored is gone when the program exits, unlike Unity,
    /// which saves it to disk.
    /// </summary>
    static Dictionary<string, object> prefs = new Dictionary<string, object>();
    public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
    public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    public static void SetInt(string key, int value) => prefs[key] = value;
    public static void SetString(string key, string value) => prefs[key] = value;
    public static void DeleteAll() => prefs.Clear();
}

// Loads Resources/<path>.* beside the program.
public static class Resources
{
    public static Object Load(string path) => Load<Object>(path);

    public static T Load<T>(string path) where T : Object
    {
        string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
        string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
        if (file == null)
        {
            return null;
        }
        Object o = !file.EndsWith(".png") ? new TextAsset { text = File.ReadAllText(file) }
            : typeof(T) == typeof(Sprite) ? new Sprite() : (Object)new Texture2D();
        o.name = Path.GetFileNameWithoutExtension(file);
        return o as T;
    }
}

public class TextAsset : Object
{
    public string text;
}

public class Sprite : Object { }
public class Texture : Object { }
public class Texture2D : Texture { }

public class Material : Object
{
    public Texture mainTexture;
    Dictionary<string, Color> colors = new Dictionary<string, Color>();
    public void SetColor(string property, Color color) => colors[property] = color;
}

public class ParticleSystem : Component
{
    public Color startColor;
    public bool isPlaying;
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class Renderer : Component
{
    public bool enabled = true;
}

public class TrailRenderer : Renderer { }

public class SpriteRenderer : Renderer
{
    public Color color;
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    internal Vector3 force;
    public void AddForce(Vector3 f) => force += f;
}

public class Collision
{
    public GameObject gameObject;
    public Collision(GameObject hit) => gameObject = hit;
    public Transform transform => gameObject.transform;
}

public class AudioClip : Object
{
    public float length;
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    float until;
    public void Play() => until = Time.unscaledTime + clip.length;
    public bool isPlaying => Time.unscaledTime < until;
}

public class CanvasGroup : Behaviour
{
    public float alpha = 1;
}

public interface ICanvasRaycastFilter
{
    bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
}

public class RequireComponentAttribute : Attribute
{
    public RequireComponentAttribute(Type type) { }
}

public class HideInInspector : Attribute { }

public struct Vector2
{
    public float x, y;
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
}

public struct Quaternion
{
    public static Quaternion identity => new Quaternion();
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color red => new Color(1, 0, 0, 1);
}

public struct Color32
{
    public byte r, g, b, a;
    public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Random
{
    static System.Random rng = new System.Random();
    public static int Range(int min, int max) => rng.Next(min, max);
    /// <summary>
    /// Never returns max, whereas Unity's float Range can return max.
    /// </summary>
    public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
}

public class WaitForSeconds
{
    public float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class WaitForSecondsRealtime
{
    public float seconds;
    public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
}

public class Coroutine { }
