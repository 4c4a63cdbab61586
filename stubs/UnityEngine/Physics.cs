// Stand-in for Unity's physics on axis-aligned world boxes: colliders, CharacterController, Raycast, OverlapSphere and trigger contacts, written for this project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Collider : Component
{
    public bool enabled { get; set; } = true;
    public bool isTrigger { get; set; }
    /// <summary>
    /// Every collider here is an axis-aligned box built from position and lossy scale, so rotation
    /// and the real shape or mesh are ignored, unlike Unity's shaped colliders.
    /// </summary>
    public virtual Bounds bounds => new Bounds(transform.position, Abs(transform.lossyScale));
    internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
}

public sealed class BoxCollider : Collider
{
    public Vector3 center { get; set; }
    public Vector3 size { get; set; } = Vector3.one;
    public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, Abs(transform.lossyScale)));
}

public sealed class SphereCollider : Collider
{
    public Vector3 center { get; set; }
    public float radius { get; set; } = 0.5f;

    public override Bounds bounds
    {
        get
        {
            Vector3 s = Abs(transform.lossyScale);
            // The sphere is stood in for by a cube of side 2 × radius × largest scale axis; with
            // radius 0.5 and scale (1,2,1) that is a 2-unit cube.
            return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius * Math.Max(s.x, Math.Max(s.y, s.z))));
        }
    }
}

public sealed class MeshCollider : Collider
{
}

public enum CollisionFlags
{
    None = 0,
    Below = 4
}

public sealed class CharacterController : Collider
{
    public Vector3 center { get; set; }
    public float radius { get; set; } = 0.5f;
    public float height { get; set; } = 2f;
    public float stepOffset { get; set; } = 0.3f;
    public float skinWidth { get; set; } = 0.08f;
    public bool isGrounded { get; private set; }
    public CollisionFlags collisionFlags { get; private set; }

    public override Bounds bounds
    {
        get
        {
            Vector3 s = Abs(transform.lossyScale);
            float r = radius * Math.Max(s.x, s.z);
            return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, Math.Max(height * s.y, 2f * r), 2f * r));
        }
    }

    /// <summary>
    /// Unlike Unity's Move, horizontal motion is never blocked or slid along walls, and upward
    /// motion passes through ceilings; only downward or zero motion snaps onto the highest
    /// non-trigger top within max(skinWidth, stepOffset) above the feet.
    /// </summary>
    public CollisionFlags Move(Vector3 motion)
    {
        Transform t = transform;
        Vector3 start = t.position;
        t.position = start + new Vector3(motion.x, 0f, motion.z);
        float best = float.NegativeInfinity, bottom = bounds.min.y;
        if (motion.y <= 0f)
        {
            Bounds me = bounds;
            foreach (Collider c in Physics.LiveColliders(-1))
            {
                Bounds b = c.bounds;
                if (!c.isTrigger && !c.transform.IsChildOf(t) && b.max.y <= bottom + Math.Max(skinWidth, stepOffset) && b.max.y >= bottom + motion.y && b.max.y > best && Physics.OverlapXZ(me, b))
                {
                    best = b.max.y;
                }
            }
        }
        isGrounded = best > float.NegativeInfinity;
        collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        t.position += new Vector3(0f, isGrounded ? best - bottom : motion.y, 0f);
        return collisionFlags;
    }
}

public class Collision
{
    public Collider collider { get; set; }
    public Transform transform => collider?.transform;
    public GameObject gameObject => collider?.gameObject;
}

public struct RaycastHit
{
    public Vector3 point { get; set; }
    public float distance { get; set; }
    public Collider collider { get; set; }
    public Transform transform => collider?.transform;
}

public class Physics
{
    internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

    internal static IEnumerable<Collider> LiveColliders(int layerMask)
    {
        foreach (GameObject go in EngineHost.scene.ToArray())
        {
            if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Collider col && col.enabled && !col.destroyed)
                    {
                        yield return col;
                    }
                }
            }
        }
    }

    internal static bool OverlapXZ(Bounds a, Bounds b) => a.min.x < b.max.x && b.min.x < a.max.x && a.min.z < b.max.z && b.min.z < a.max.z;

    private static bool Overlap(Bounds a, Bounds b) => OverlapXZ(a, b) && a.min.y < b.max.y && b.min.y < a.max.y;

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = -1)
    {
        hitInfo = default;
        Vector3 d = direction.normalized;
        bool found = false;
        foreach (Collider c in d == Vector3.zero ? new Collider[0] : LiveColliders(layerMask))
        {
            Bounds b = c.bounds;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    tMax = origin[i] < b.min[i] || origin[i] > b.max[i] ? float.NegativeInfinity : tMax;
                    continue;
                }
                float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
                if (Math.Min(t1, t2) > tMin)
                {
                    tMin = Math.Min(t1, t2);
                }
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            if (tMin <= tMax && tMin >= 0f && tMin <= distance && !(found && tMin >= hitInfo.distance))
            {
                hitInfo = new RaycastHit { point = origin + d * tMin, distance = tMin, collider = c };
                found = true;
            }
        }
        return found;
    }

    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
    {
        List<Collider> list = new List<Collider>();
        foreach (Collider c in LiveColliders(layerMask))
        {
            Bounds b = c.bounds;
            if ((Vector3.Max(b.min, Vector3.Min(b.max, position)) - position).sqrMagnitude <= radius * radius)
            {
                list.Add(c);
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// Only pairs that include a CharacterController and a trigger are tracked, and only
    /// OnTriggerEnter and OnTriggerExit are sent; OnTriggerStay and collision messages, which Unity
    /// sends, are never raised here.
    /// </summary>
    internal static void UpdateContacts()
    {
        List<Collider> all = new List<Collider>(LiveColliders(-1));
        List<Bounds> boxes = all.ConvertAll(c => c.bounds);
        HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>(), before = contacts;
        for (int m = 0; m < all.Count; m++)
        {
            Collider a = all[m];
            if (a.GetComponent<CharacterController>() == null)
            {
                continue;
            }
            for (int j = 0; j < all.Count; j++)
            {
                Collider b = all[j];
                if (a.go != b.go && (a.isTrigger || b.isTrigger) && Overlap(boxes[m], boxes[j]))
                {
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            }
        }
        contacts = now;
        foreach ((Collider, Collider) pair in now)
        {
            if (!before.Contains(pair))
            {
                Notify(pair, "OnTriggerEnter");
            }
        }
        foreach ((Collider, Collider) pair in before)
        {
            if (!now.Contains(pair))
            {
                Notify(pair, "OnTriggerExit");
            }
        }
    }

    private static bool Alive((Collider, Collider) p) => Live(p.Item1) && Live(p.Item2);

    private static bool Live(Collider c) => !c.destroyed && c.enabled && c.go.activeInHierarchy;

    private static void Notify((Collider, Collider) pair, string message)
    {
        if (Alive(pair))
        {
            Messages.SendToObject(pair.Item1.go, message, true, pair.Item2);
        }
        if (Alive(pair))
        {
            Messages.SendToObject(pair.Item2.go, message, true, pair.Item1);
        }
    }
}
