// Stand-in for the Unity engine: the members that the game and the host call. It runs the objects'
// lifecycle as Unity does and reports an Android device, fixed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    // Copies the object with its children; references among the copies point at the copies.
    public static T Instantiate<T>(T original) where T : Object
    {
        var copies = new Dictionary<Object, Object>();
        // Unity names the copy after the original plus "(Clone)"; here the copy keeps the
        // original's name.
        GameObject copy = (original as GameObject ?? (original as Component).gameObject).Copy(copies);
        foreach (Object o in copies.Values)
            for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(o) is Object v && copies.TryGetValue(v, out v))
                        f.SetValue(o, v);
        copy.transform.parent = null;
        return (T)copies[original];
    }

    public static void DestroyImmediate(Object o)
    {
        // Only a GameObject can be destroyed here; a Component throws InvalidCastException, while
        // Unity destroys just that component.
        GameObject g = (GameObject)o;
        foreach (GameObject child in g.Children())
            DestroyImmediate(child);
        g.destroyed = true;
        g.comps.ForEach(c => c.destroyed = true);
        GameObject.all.Remove(g);
    }

    /// <summary>
    /// Does nothing here; in Unity it keeps the object alive when another scene loads.
    /// </summary>
    public static void DontDestroyOnLoad(Object o) { }

    public static T FindObjectOfType<T>() where T : Object => GameObject.Live().OfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    internal static List<GameObject> all = [];
    internal List<Component> comps = [];
    bool active = true, wasActive = true;
    public string name;
    public Transform transform;

    public GameObject(string name = "New Game Object")
    {
        this.name = name;
        transform = AddComponent<Transform>();
        all.Add(this);
    }

    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Matches the whole name only; Unity's Find also follows a path containing '/'.
    /// </summary>
    public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    internal static Component[] Live() => all.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).ToArray();

    internal GameObject[] Children() => all.Where(g => ReferenceEquals(g.transform.parent, transform)).ToArray();

    internal GameObject Copy(Dictionary<Object, Object> copies)
    {
        GameObject g = (GameObject)MemberwiseClone();
        copies[this] = g;
        g.wasActive = false;
        g.comps = comps.Select(c => (Component)(copies[c] = c.Clone())).ToList();
        all.Add(g);
        foreach (GameObject child in Children())
            child.Copy(copies);
        return g;
    }

    public T AddComponent<T>() where T : Component
    {
        T c = Activator.CreateInstance<T>();
        c.gameObject = this;
        comps.Add(c);
        if (wasActive)
            Enable(c, true);
        return c;
    }

    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

    public void SetActive(bool value)
    {
        active = value;
        Refresh();
    }

    internal void Refresh()
    {
        bool now = activeInHierarchy;
        if (now != wasActive)
        {
            wasActive = now;
            foreach (Component c in comps.ToArray())
                Enable(c, now);
        }
        foreach (GameObject child in Children())
            child.Refresh();
    }

    static void Enable(Component c, bool now)
    {
        if (now && !c.awoken)
        {
            c.awoken = true;
            c.Call("Awake");
        }
        c.Call(now ? "OnEnable" : "OnDisable");
    }

    public void SendMessage(string method, object value = null)
    {
        if (!comps.ToArray().Select(c => c.Call(method, value)).ToArray().Contains(true))
            Debug.Log("SendMessage " + method + " has no receiver!");
    }
}

public class Component : Object
{
    internal bool awoken, started;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public void SendMessage(string method, object value = null) => gameObject.SendMessage(method, value);

    internal Component Clone()
    {
        Component c = (Component)MemberwiseClone();
        c.awoken = c.started = false;
        return c;
    }

    internal bool Call(string method, object value = null)
    {
        MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (m == null || destroyed)
            return false;
        m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : [value], null);
        return true;
    }
}

public class MonoBehaviour : Component { }

public class Transform : Component
{
    public Vector3 localScale = Vector3.one, localPosition;

    public Transform parent
    {
        get;
        set { field = value; gameObject.Refresh(); }
    }
}

public static class Engine
{
    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds;
        foreach (Component c in GameObject.Live().Where(c => !c.started))
        {
            c.started = true;
            c.Call("Start");
        }
        foreach (Component c in GameObject.Live().Where(c => c.started))
            c.Call("Update");
    }

    // Unloads everything.
    public static void Reset() => GameObject.all.ToList().ForEach(Object.DestroyImmediate);
}

public static class Resources
{
    static Dictionary<string, Object> assets = [];

    public static void Register(string path, Object asset) => assets[path] = asset;

    public static T Load<T>(string path) where T : Object => assets.GetValueOrDefault(path) as T;
}

public class SerializeField : Attribute { }

public class GUIStyle { }

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

/// <summary>
/// Plain fields here, set by Engine.Frame and the tests; in Unity, deltaTime is read-only.
/// </summary>
public static class Time { public static float deltaTime, timeScale = 1; }

public enum RuntimePlatform { IPhonePlayer, Android }

public static class Application
{
    /// <summary>
    /// Always false here; Unity gives true when the game runs in the editor.
    /// </summary>
    public static bool isEditor => false;
    public static RuntimePlatform platform => RuntimePlatform.Android;
}

public enum DeviceOrientation { Unknown, LandscapeLeft, LandscapeRight }

public enum ScreenOrientation { Portrait, LandscapeLeft, LandscapeRight }

public static class Input { public static DeviceOrientation deviceOrientation; }

public static class Screen { public static ScreenOrientation orientation; }

public struct Vector3(float x, float y, float z)
{
    public static readonly Vector3 one = new(1, 1, 1);
    public float x = x, y = y, z = z;
}

public struct Color(float r, float g, float b, float a)
{
    public float r = r, g = g, b = b, a = a;
}

public static class Mathf { public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1); }
