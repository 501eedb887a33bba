// Stand-in for the Unity engine: the loop that the host drives (scenes, frames, keys, triggers,
// gizmos) and the services that this project calls. No rendering, and no physics beyond the
// trigger check.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    // What each build index's scene holds, since scene files are not written.
    public static Dictionary<int, Action> Scenes = new();
    internal static float time;
    internal static bool inFrame;
    internal static int? pendingScene;
    internal static List<(MonoBehaviour target, string method, float due)> invokes = new();
    internal static HashSet<KeyCode> released = new();
    static HashSet<(Collider, Collider)> inside = new();

    public static IEnumerable<GameObject> Objects => GameObject.all;

    // Forgets every object and pref, as a new start of the player.
    public static void Reset()
    {
        GameObject.all.ToList().ForEach(Object.Destroy);
        PlayerPrefs.values.Clear();
    }

    public static void ReleaseKey(KeyCode key) => released.Add(key);

    public static void Frame(float deltaTime)
    {
        inFrame = true;
        Time.deltaTime = deltaTime;
        time += deltaTime;
        CheckTriggers();
        foreach (MonoBehaviour b in Running())
        {
            if (Runs(b) && !b.started)
            {
                b.started = true;
                Send(b, "Start");
            }
        }
        foreach (MonoBehaviour b in Running().Where(b => Runs(b) && b.started))
        {
            Send(b, "Update");
        }
        foreach (var call in invokes.Where(c => c.due <= time).ToList())
        {
            invokes.Remove(call);
            if (!call.target.destroyed)
            {
                Send(call.target, call.method);
            }
        }
        released.Clear();
        inFrame = false;
        if (pendingScene is int index)
        {
            pendingScene = null;
            SceneManagement.SceneManager.LoadScene(index);
        }
    }

    public static void DrawGizmos()
    {
        Running().ForEach(b => Send(b, "OnDrawGizmos"));
    }

    static List<MonoBehaviour> Running() => GameObject.all.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
    static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

    // OnTriggerEnter on a trigger box's scripts when another collider's object comes inside it.
    static void CheckTriggers()
    {
        List<Collider> colliders = GameObject.ActiveComponents.OfType<Collider>().ToList();
        foreach (BoxCollider box in colliders.OfType<BoxCollider>().Where(c => c.isTrigger))
        {
            foreach (Collider other in colliders.Where(c => c.gameObject != box.gameObject))
            {
                Vector3 p = Quaternion.Inverse(box.transform.rotation) * (other.transform.position - box.transform.position);
                if (Math.Abs(p.x) > box.size.x / 2 || Math.Abs(p.y) > box.size.y / 2 || Math.Abs(p.z) > box.size.z / 2)
                {
                    inside.Remove((box, other));
                }
                else if (inside.Add((box, other)))
                {
                    foreach (MonoBehaviour b in box.gameObject.GetComponents<MonoBehaviour>())
                    {
                        Send(b, "OnTriggerEnter", other);
                    }
                }
            }
        }
    }

    // Awake on the scripts of an active object and its children that have not woken.
    internal static void Wake(GameObject go)
    {
        if (go.activeInHierarchy)
        {
            foreach (Component c in go.components.Where(c => !c.awoken).ToList())
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            go.transform.children.ToList().ForEach(child => Wake(child.gameObject));
        }
    }

    // Calls a script's method that takes these arguments, if it has one; an exception is logged
    // as an error and the caller goes on, as in the engine.
    public static bool Send(Component target, string method, params object[] args)
    {
        MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
            null, args.Select(a => a.GetType()).ToArray(), null);
        if (m == null)
        {
            return false;
        }
        try
        {
            m.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
        }
        return true;
    }
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

public static class PlayerPrefs
{
    internal static Dictionary<string, int> values = new();
    public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
    public static void SetInt(string key, int value) => values[key] = value;
}

public enum KeyCode
{
    R
}

public static class Input
{
    public static bool GetKeyUp(KeyCode key) => Engine.released.Contains(key);
}

// The stand-in's screen for gizmos: each cube is printed.
public static class Gizmos
{
    public static Matrix4x4 matrix = Matrix4x4.identity;
    public static Color color;

    public static void DrawCube(Vector3 center, Vector3 size)
    {
        Console.WriteLine($"Gizmo cube at {matrix.MultiplyPoint(center)} size {size} colour {color}");
    }
}

public class Collider : Component
{
    public bool isTrigger;
}

public class BoxCollider : Collider
{
    public Vector3 size = new Vector3(1, 1, 1);
}

public class Material : Object
{
    Dictionary<string, float> floats = new();
    public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
    public void SetFloat(string name, float value) => floats[name] = value;
}

public class AddComponentMenuAttribute : Attribute
{
    public AddComponentMenuAttribute(string menuName)
    {
    }
}
