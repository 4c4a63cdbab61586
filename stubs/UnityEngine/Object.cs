// Stand-in for Unity's UnityEngine.Object (names, ids, Destroy/Instantiate, Unity's null semantics), written for this project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    private static int nextId;
    /// <summary>
    /// The id is taken from a counter on the first GetInstanceID call, so ids follow call order
    /// rather than creation order as in Unity.
    /// </summary>
    [NonSerialized] private int id;
    [NonSerialized] internal bool destroyed, dying;
    private string objectName;

    public virtual string name { get => objectName; set => objectName = value; }

    public int GetInstanceID() => id != 0 ? id : (id = ++nextId);

    internal static bool IsNull(Object o) => (object)o == null || o.destroyed;

    public static implicit operator bool(Object exists) => !IsNull(exists);

    public static bool operator ==(Object x, Object y) => (object)x == null || (object)y == null ? IsNull(x) && IsNull(y) : ReferenceEquals(x, y);

    public static bool operator !=(Object x, Object y) => !(x == y);

    public override bool Equals(object other) => other == null ? IsNull(this) : other is Object o && this == o;

    public override int GetHashCode() => GetInstanceID();

    public static void Destroy(Object obj) => Destroy(obj, 0f);

    public static void Destroy(Object obj, float t)
    {
        if (Allowed(obj))
        {
            EngineHost.QueueDestroy(obj, t);
        }
    }

    public static void DestroyImmediate(Object obj)
    {
        if (Allowed(obj))
        {
            EngineHost.DestroyNow(obj);
        }
    }

    private static bool Allowed(Object obj)
    {
        if (obj is Transform)
        {
            Debug.LogError("Destroying the transform component is not allowed: destroy the GameObject instead.");
        }
        return !IsNull(obj) && !(obj is Transform);
    }

    /// <summary>
    /// Empty body: the target is not moved anywhere, unlike Unity, which moves it to a scene kept
    /// across scene loads.
    /// </summary>
    public static void DontDestroyOnLoad(Object target)
    {
    }

    public static Object Instantiate(Object original) => Cloner.Clone(original);

    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

    public static Object FindObjectOfType(Type type)
    {
        Object[] all = FindObjectsOfType(type);
        return all.Length > 0 ? all[0] : null;
    }

    public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);

    public static Object[] FindObjectsOfType(Type type)
    {
        List<Object> list = new List<Object>();
        foreach (GameObject go in EngineHost.scene.ToArray())
        {
            if (go.activeInHierarchy)
            {
                if (type.IsInstanceOfType(go))
                {
                    list.Add(go);
                }
                list.AddRange(go.components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)));
            }
        }
        return list.ToArray();
    }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0;

    public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute
{
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute
{
}

public enum SendMessageOptions
{
    RequireReceiver = 0,
    DontRequireReceiver = 1
}
