// Stand-in for the Unity engine: objects, components and transforms, with only the members that
// this project calls. Engine.cs runs them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    public string name { get; set; }

    // A destroyed object equals null and tests false, as in the engine.
    public static bool operator ==(Object a, Object b)
    {
        bool aGone = (object)a == null || a.destroyed, bGone = (object)b == null || b.destroyed;
        return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;

    // Copies the hierarchy with every component and field value; fields that point into it
    // point at the copy's own objects. The copy has no parent.
    public static GameObject Instantiate(GameObject original)
    {
        var copies = new Dictionary<Object, Object>();
        GameObject copy = Copy(original, null, copies);
        copy.name = original.name + "(Clone)";
        copy.transform.localPosition = original.transform.position;
        copy.transform.localRotation = original.transform.rotation;
        foreach (var pair in copies)
        {
            if (pair.Key is Component from && !(from is Transform))
            {
                for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Every field is copied, private and unserialized ones too, and a list or
                    // array field is shared with the original, unlike Unity, which copies only
                    // serialized fields and gives the copy its own collections.
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(from);
                        field.SetValue(pair.Value, value is Object o && copies.TryGetValue(o, out Object own) ? own : value);
                    }
                }
            }
        }
        Engine.Wake(copy);
        return copy;
    }

    static GameObject Copy(GameObject from, Transform parent, Dictionary<Object, Object> copies)
    {
        var copy = new GameObject(from.name) { active = from.active };
        copy.transform.parent = parent;
        copy.transform.localPosition = from.transform.localPosition;
        copy.transform.localRotation = from.transform.localRotation;
        copies[from] = copy;
        copies[from.transform] = copy.transform;
        foreach (Component component in from.components.Skip(1))
        {
            var own = (Component)Activator.CreateInstance(component.GetType());
            copy.Attach(own);
            copies[component] = own;
        }
        from.transform.children.ForEach(child => Copy(child.gameObject, copy.transform, copies));
        return copy;
    }

    /// <summary>
    /// A GameObject goes at once and a component passed in is left alone, whereas Unity destroys
    /// components too and removes objects at the end of the frame.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is GameObject go && !go.destroyed)
        {
            go.transform.up?.children.Remove(go.transform);
            go.Remove();
        }
    }
    public static void DestroyImmediate(Object obj) => Destroy(obj);

    public static T FindObjectOfType<T>() where T : Object
    {
        return GameObject.ActiveComponents.OfType<T>().FirstOrDefault();
    }

    public static void DontDestroyOnLoad(Object target)
    {
        (target as GameObject ?? ((Component)target).gameObject).keep = true;
    }
}

public class GameObject : Object
{
    internal static List<GameObject> all = new();
    internal List<Component> components = new();
    internal static IEnumerable<Component> ActiveComponents => all.Where(go => go.activeInHierarchy).SelectMany(go => go.components);
    internal bool active = true, keep;
    public Transform transform { get; }
    public GameObject gameObject => this;

    public GameObject(string name)
    {
        this.name = name;
        all.Add(this);
        transform = new Transform();
        Attach(transform);
    }

    internal void Attach(Component component)
    {
        component.gameObject = this;
        components.Add(component);
    }

    internal void Remove()
    {
        destroyed = true;
        all.Remove(this);
        components.ForEach(c => c.destroyed = true);
        transform.children.ForEach(child => child.gameObject.Remove());
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.up == null || transform.up.gameObject.activeInHierarchy);

    /// <summary>
    /// No OnEnable or OnDisable is sent here, as Unity would send on a change of state.
    /// </summary>
    public void SetActive(bool value)
    {
        active = value;
        Engine.Wake(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T();
        Attach(component);
        Engine.Wake(this);
        return component;
    }

    public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

    // Itself first, then its children depth first; active objects only.
    public T GetComponentInChildren<T>() where T : class => !activeInHierarchy ? null
        : GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
}

public class Component : Object
{
    internal bool awoken, started;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
    /// <summary>
    /// Inactive parents are searched too, unlike Unity, whose GetComponentInParent skips inactive
    /// objects by default.
    /// </summary>
    public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.up?.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour
{
    public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
    public static void print(object message) => Debug.Log(message);
}

public class Transform : Component
{
    internal Vector3 localPosition;
    internal Quaternion localRotation = Quaternion.identity;
    internal Transform up;
    internal List<Transform> children = new();

    public Vector3 position
    {
        get => up == null ? localPosition : up.rotation * localPosition + up.position;
        set => localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position);
    }

    public Quaternion rotation
    {
        get => up == null ? localRotation : up.rotation * localRotation;
        set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
    }

    // Setting it keeps the world position and rotation.
    public Transform parent
    {
        get => up;
        set
        {
            Vector3 p = position;
            Quaternion r = rotation;
            up?.children.Remove(this);
            up = value;
            value?.children.Add(this);
            position = p;
            rotation = r;
        }
    }

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public Matrix4x4 localToWorldMatrix => new Matrix4x4(position, rotation);
}
