// Stand-in for Unity's UnityEngine.GameObject (components, activation, tags, messages, scene search), written for this project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool isTemplate;
    private readonly Transform xform;
    private bool selfActive = true;
    private string objectTag = "Untagged";

    public GameObject() : this("New Game Object")
    {
    }

    public GameObject(string name)
    {
        this.name = name;
        xform = new Transform { go = this };
        this.components.Add(xform);
        isTemplate = EngineHost.templateDepth > 0;
        if (!isTemplate)
        {
            EngineHost.scene.Add(this);
        }
    }

    public Transform transform => xform;
    public GameObject gameObject => this;
    public int layer { get; set; }
    public bool activeSelf => selfActive;
    internal bool ActiveChain => selfActive && (xform.parentTransform == null || xform.parentTransform.go.ActiveChain);
    public bool activeInHierarchy => !isTemplate && !destroyed && ActiveChain;
    public bool active { get => activeInHierarchy; set => SetActive(value); }
    /// <summary>
    /// Any non-empty string is accepted as a tag, and null or empty becomes "Untagged"; Unity
    /// instead raises an error for a tag that is not defined in its tag list.
    /// </summary>
    public string tag { get => objectTag; set => objectTag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
    public Renderer renderer => GetComponent<Renderer>();
    public AudioSource audio => GetComponent<AudioSource>();
    public Collider collider => GetComponent<Collider>();

    public void SetActive(bool value)
    {
        if (selfActive != value)
        {
            selfActive = value;
            EngineHost.RefreshTree(this);
        }
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(string className)
    {
        Type t = TypeFinder.Find(className);
        if (t == null)
        {
            Debug.LogError("AddComponent: no component type named '" + className + "'");
        }
        return t == null ? null : AddComponent(t);
    }

    public Component AddComponent(Type componentType)
    {
        if (componentType == null || componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
        {
            Debug.LogError("AddComponent: cannot add " + componentType);
            return null;
        }
        if (componentType == typeof(Transform))
        {
            return xform;
        }
        foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null)
            {
                AddComponent(rc.m_Type0 == typeof(Collider) ? typeof(BoxCollider) : rc.m_Type0);
            }
        }
        Component c = (Component)Activator.CreateInstance(componentType, true);
        c.go = this;
        components.Add(c);
        EngineHost.RefreshComponent(c);
        return c;
    }

    public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

    public Component GetComponent(Type type) => components.Find(c => !c.destroyed && type.IsInstanceOfType(c));

    public Component GetComponent(string type) => components.Find(c => !c.destroyed && c.GetType().Name == type);

    public T[] GetComponents<T>() where T : Component => components.FindAll(c => !c.destroyed && c is T).ConvertAll(c => (T)c).ToArray();

    public T GetComponentInChildren<T>() where T : Component
    {
        T[] all = GetComponentsInChildren<T>(false);
        return all.Length > 0 ? all[0] : null;
    }

    public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(false);

    public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
    {
        List<T> list = new List<T>();
        Collect(xform, includeInactive, list);
        return list.ToArray();
    }

    private static void Collect<T>(Transform t, bool includeInactive, List<T> list) where T : Component
    {
        if (includeInactive || t.go.ActiveChain)
        {
            list.AddRange(t.go.GetComponents<T>());
            foreach (Transform child in t.children)
            {
                Collect(child, includeInactive, list);
            }
        }
    }

    public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

    public void SendMessage(string methodName, object value, SendMessageOptions options)
    {
        bool got = activeInHierarchy && Messages.SendToObject(this, methodName, value != null, value);
        if (!got && options == SendMessageOptions.RequireReceiver)
        {
            Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
        }
    }

    public static GameObject Find(string name)
    {
        // The leading slash is trimmed and the first segment is matched against every object in
        // the scene list, so "/name" is not limited to root objects as it is in Unity.
        string[] parts = (name ?? "").TrimStart('/').Split('/', 2);
        foreach (GameObject go in EngineHost.scene.ToArray())
        {
            if (go.name == parts[0] && go.activeInHierarchy)
            {
                GameObject found = parts.Length == 1 ? go : go.xform.Find(parts[1])?.go;
                if (found != null && found.activeInHierarchy)
                {
                    return found;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// An unknown tag gives an empty array here, while Unity throws for a tag that is not defined.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => EngineHost.scene.FindAll(go => go.objectTag == tag && go.activeInHierarchy).ToArray();
}
