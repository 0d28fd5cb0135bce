// Stand-in for the Unity engine: only what the project calls, plus Host, which the start (example/)
// uses in place of the engine's player loop. Not Unity's code; written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; }

    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

    /// <summary>Copies the whole tree; references that aim inside it are pointed at the copies.</summary>
    public static T Instantiate<T>(T original, Transform parent) where T : Object
    {
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject source = original as GameObject ?? (original as Component).gameObject;
        Copy(source, map);
        foreach (object copy in map.Values) Remap(copy, map);
        GameObject root = (GameObject)map[source];
        root.name += "(Clone)";
        root.transform.SetParent(parent);
        return (T)map[original];
    }

    public static void Destroy(Object o)
    {
        // Destroying a component here queues its whole GameObject for removal; Unity's Destroy on
        // a component removes only that component.
        if (o) Host.destroying.Add(o as GameObject ?? (o as Component).gameObject);
    }

    static void Copy(GameObject g, Dictionary<object, object> map)
    {
        map[g] = g.MemberwiseClone();
        Host.objects.Add((GameObject)map[g]);
        foreach (Component c in g.components)
        {
            var copy = (Component)c.MemberwiseClone();
            map[c] = copy;
            if (copy is MonoBehaviour m)
            {
                m.live = m.awoke = m.started = false;
                Host.behaviours.Add(m);
            }
        }
        foreach (Transform child in g.transform.children) Copy(child.gameObject, map);
    }

    internal static void Remap(object o, Dictionary<object, object> map)
    {
        // Every instance field, private ones included, is copied and remapped. Unity's Instantiate
        // copies only serialized fields and leaves the rest at their defaults.
        for (Type t = o.GetType(); t != null; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                f.SetValue(o, Map(f.GetValue(o), map));
    }

    static object Map(object v, Dictionary<object, object> map)
    {
        if (v == null) return null;
        if (map.TryGetValue(v, out object copy)) return copy;
        // Listeners added with AddListener are copied to the clone and re-aimed at the copied
        // behaviour. Unity carries over only listeners set in the inspector, not ones added at
        // runtime.
        if (v is Events.UnityEventBase e)
        {
            copy = e.Copy();
            Remap(copy, map);
            return copy;
        }
        if (v is Delegate d)
            return d.Target != null && map.TryGetValue(d.Target, out object target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
        if (v is IList list)
        {
            IList c = v is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(v.GetType());
            for (int i = 0; i < list.Count; i++)
                if (c.IsFixedSize) c[i] = Map(list[i], map); else c.Add(Map(list[i], map));
            return c;
        }
        return v;
    }
}

public sealed class GameObject : Object
{
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Host.objects.Add(this);
    }

    public Transform transform { get; private set; }
    public GameObject gameObject => this;
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        activeSelf = value;
        Host.Sync(this);
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        if (c is Transform t)
        {
            components.Remove(transform);
            transform = t;
        }
        components.Add(c);
        if (c is MonoBehaviour m) Host.behaviours.Add(m);
        Host.Sync(this);
        return c;
    }

    /// <summary>An active object by name, or by the end of its path ("GM/Skin").</summary>
    public static GameObject Find(string name) => Host.objects.Find(g => g.activeInHierarchy && ("/" + Host.Path(g.transform)).EndsWith("/" + name));
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    internal Transform parentTransform;
    internal List<Transform> children = new List<Transform>();

    public Vector3 localScale = new Vector3(1, 1, 1);
    public Transform parent => parentTransform;
    public int childCount => children.Count;

    public void SetParent(Transform p)
    {
        parentTransform?.children.Remove(this);
        parentTransform = p;
        p?.children.Add(this);
        Host.Sync(gameObject);
    }

    public Transform Find(string path)
    {
        Transform t = this;
        foreach (string part in path.Split('/')) t = t?.children.Find(c => c.name == part);
        return t;
    }

    public Transform GetChild(int index) => children[index];
}

public class RectTransform : Transform
{
    public Vector2 offsetMin, offsetMax;
}

/// <summary>Awake, OnEnable, Start and Update are called by name, as Unity does.</summary>
public class MonoBehaviour : Component
{
    internal bool live, awoke, started;

    internal void Call(string method)
    {
        try
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
        catch (TargetInvocationException e)
        {
            Debug.Log(e.InnerException);
        }
    }

    internal void Refresh()
    {
        bool was = live;
        live = gameObject.activeInHierarchy;
        // Going inactive only clears live here, with no OnDisable call, whereas Unity calls
        // OnDisable.
        if (!live || was) return;
        if (!awoke)
        {
            awoke = true;
            Call("Awake");
        }
        Call("OnEnable");
    }

    public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
}

public class Sprite : Object { }

public class AudioClip : Object { }

public class TextAsset : Object
{
    public string text { get; internal set; }
}

public class AudioSource : Component
{
    public float volume = 1;

    public void PlayOneShot(AudioClip clip)
    {
        if (clip && volume > 0) Debug.Log("sound: " + clip.name);
    }
}

/// <summary>Files under the build output's Resources folder (.png, .wav, .json) and the host's prefabs.</summary>
public static class Resources
{
    public static Object Load(string path, Type type)
    {
        if (type == typeof(GameObject)) return Host.prefabs.GetValueOrDefault(path);
        // Any type other than Sprite and AudioClip reads a .json file, whereas Unity loads a
        // TextAsset from .txt, .json and other text extensions.
        string ext = type == typeof(Sprite) ? ".png" : type == typeof(AudioClip) ? ".wav" : ".json";
        string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
        if (!File.Exists(file)) return null;
        var asset = (Object)Activator.CreateInstance(type);
        asset.name = System.IO.Path.GetFileName(path);
        if (asset is TextAsset t) t.text = File.ReadAllText(file);
        return asset;
    }
}

/// <summary>Kept in PlayerPrefs.json beside the program, so a save survives a restart.</summary>
public static class PlayerPrefs
{
    internal static Dictionary<string, string> prefs;
    static readonly string file = System.IO.Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

    static Dictionary<string, string> Prefs => prefs ??= File.Exists(file)
        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
        : new Dictionary<string, string>();

    public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
    public static void SetInt(string key, int value) => Prefs[key] = value.ToString();
    public static string GetString(string key, string defaultValue = "") => Prefs.GetValueOrDefault(key, defaultValue);
    public static void SetString(string key, string value) => Prefs[key] = value;
    /// <summary>
    /// Only Save writes the file, so values set without it are lost when the program ends; Unity
    /// also writes them when the application quits.
    /// </summary>
    public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(Prefs));

    public static void DeleteAll()
    {
        prefs = new Dictionary<string, string>();
        Save();
    }
}

public static class JsonUtility
{
    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public static class Mathf
{
    public static float Floor(float f) => MathF.Floor(f);
}

public static class Random
{
    static readonly System.Random random = new System.Random();
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

/// <summary>The engine's part that the host calls: frames, registered prefabs, a new scene.</summary>
public static class Host
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    internal static readonly List<GameObject> destroying = new List<GameObject>();
    static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
    static double time;

    public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    /// <summary>One frame: pending Start, Update, tweens, coroutines, then the frame's destroys.</summary>
    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        time += deltaTime;
        foreach (MonoBehaviour b in behaviours.ToArray())
        {
            if (!b.live) continue;
            if (!b.started)
            {
                b.started = true;
                b.Call("Start");
            }
            b.Call("Update");
        }
        DG.Tweening.DOTween.Step(deltaTime);
        foreach (var c in coroutines.ToArray())
        {
            if (c.owner.live && time <= c.wake) continue;
            coroutines.Remove(c);
            if (c.owner.live) Resume(c.owner, c.routine);
        }
        foreach (GameObject g in destroying.ToArray())
        {
            Kill(g);
            g.transform.parent?.children.Remove(g.transform);
        }
        destroying.Clear();
    }

    /// <summary>Drops the scene and the in-memory PlayerPrefs, as a restart of the program does.</summary>
    public static void Reset()
    {
        foreach (GameObject g in objects.ToArray()) Kill(g);
        coroutines.Clear();
        prefabs.Clear();
        PlayerPrefs.prefs = null;
    }

    internal static void Sync(GameObject g)
    {
        foreach (Component c in g.components.ToArray()) (c as MonoBehaviour)?.Refresh();
        foreach (Transform t in g.transform.children.ToArray()) Sync(t.gameObject);
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext()) coroutines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    public static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    static void Kill(GameObject g)
    {
        // Objects are dropped here without OnDisable or OnDestroy, both of which Unity calls on
        // destruction.
        g.destroyed = true;
        objects.Remove(g);
        foreach (Component c in g.components)
        {
            c.destroyed = true;
            if (c is MonoBehaviour m)
            {
                m.live = false;
                behaviours.Remove(m);
            }
        }
        foreach (Transform t in g.transform.children) Kill(t.gameObject);
    }
}
