// Stand-in for Unity's UnityEngine.Transform (hierarchy and local/world space), written for this project's callers.
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    [System.NonSerialized] internal Transform parentTransform;
    [System.NonSerialized] internal readonly List<Transform> children = new List<Transform>();
    private Vector3 localPos = Vector3.zero, localScl = Vector3.one;
    private Quaternion localRot = Quaternion.identity;

    internal Transform()
    {
    }

    public Vector3 localPosition { get => localPos; set => localPos = value; }
    public Quaternion localRotation { get => localRot; set => localRot = value; }
    public Vector3 localScale { get => localScl; set => localScl = value; }
    /// <summary>
    /// Only a setter exists in this stub, so code that reads localEulerAngles does not compile,
    /// unlike Unity, where it can be both read and written.
    /// </summary>
    public Vector3 localEulerAngles { set => localRot = Quaternion.Euler(value); }
    public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);
    public Transform parent { get => parentTransform; set => SetParent(value, true); }
    public int childCount => children.Count;
    public Transform root => parentTransform == null ? this : parentTransform.root;

    public Vector3 position
    {
        get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
        set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
        set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
    }

    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (p == parentTransform || p == this)
        {
            return;
        }
        Vector3 pos = position, scl = lossyScale;
        Quaternion rot = rotation;
        parentTransform?.children.Remove(this);
        parentTransform = p;
        p?.children.Add(this);
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
            localScl = Div(scl, p == null ? Vector3.one : p.lossyScale);
        }
        EngineHost.RefreshTree(go);
    }

    private static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
        return parentTransform == null ? v : parentTransform.TransformPoint(v);
    }

    public Vector3 InverseTransformPoint(Vector3 p)
    {
        Vector3 v = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
        return Div(Quaternion.Inverse(localRot) * (v - localPos), localScl);
    }

    public void Rotate(Vector3 eulerAngles) => localRot = localRot * Quaternion.Euler(eulerAngles);
    public Transform GetChild(int index) => children[index];
    public Transform FindChild(string name) => Find(name);

    public Transform Find(string name)
    {
        Transform t = this;
        foreach (string part in name.Split('/'))
        {
            t = t?.children.Find(c => c.name == part);
        }
        return t;
    }

    public bool IsChildOf(Transform parent) => ReferenceEquals(this, parent) || (parentTransform != null && parentTransform.IsChildOf(parent));
}
