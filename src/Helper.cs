/*
 * Geometry and scene helpers: conversion between Unity vectors and serializable float triples,
 * mapping local points to world space, projecting a point onto the line through two points,
 * merging the bounds of an object's renderers and colliders, and finding children by name or
 * component.
 */
using System.Collections.Generic;
using GameCommon;
using UnityEngine;

public static class Helper
{
    public static Vector3 ToUnityVector3(InteractVector3<float> v)
    {
        return new Vector3(v.x, v.y, v.z);
    }

    public static List<Vector3> ToUnityVector3List(List<InteractVector3<float>> list)
    {
        return list.ConvertAll(ToUnityVector3);
    }

    public static InteractVector3<float> ToInteractVector3(Vector3 v)
    {
        return new InteractVector3<float>(v.x, v.y, v.z);
    }

    public static List<InteractVector3<float>> ToInteractVector3List(List<Vector3> list)
    {
        return list.ConvertAll(ToInteractVector3);
    }

    public static List<Vector3> ToWorldPoints(Transform t, List<Vector3> localPoints)
    {
        return localPoints.ConvertAll(p => t.TransformPoint(p));
    }

    // Position along the line from -> to (0 at from, 1 at to) of pos's projection.
    private static float Project(Vector3 from, Vector3 to, Vector3 pos)
    {
        Vector3 d = to - from;
        // For example, from (0,0,0), to (10,0,0) and pos (5,3,0) give 50 / 100 = 0.5. from and to
        // must differ, or the division is by zero.
        return Vector3.Dot(pos - from, d) / d.sqrMagnitude;
    }

    public static Vector3 GetOnlinePos(Vector3 from, Vector3 to, Vector3 pos)
    {
        // The line is not clamped, so the result lies beyond from or to when the projection is
        // outside 0..1. For the example above it is (5,0,0), at a GetProjectDis of 3.
        return from + (to - from) * Project(from, to, pos);
    }

    public static bool IsBetweenTwo(Vector3 from, Vector3 to, Vector3 pos)
    {
        float k = Project(from, to, pos);
        return k >= 0 && k <= 1;
    }

    public static float GetProjectDis(Vector3 from, Vector3 to, Vector3 pos)
    {
        return Vector3.Distance(pos, GetOnlinePos(from, to, pos));
    }

    public static Bounds GetBounds(GameObject go)
    {
        bool found = false;
        // The starting box is replaced by the first renderer or collider found. An object with
        // neither returns a unit box at its own position.
        Bounds b = new Bounds(go.transform.position, Vector3.one);
        foreach (Renderer r in go.GetComponentsInChildren<Renderer>())
        {
            Encapsulate(ref b, ref found, r.bounds);
        }
        foreach (Collider c in go.GetComponentsInChildren<Collider>())
        {
            Encapsulate(ref b, ref found, c.bounds);
        }
        return b;
    }

    private static void Encapsulate(ref Bounds b, ref bool found, Bounds add)
    {
        if (found)
        {
            b.Encapsulate(add);
        }
        else
        {
            b = add;
            found = true;
        }
    }

    public static T GetComponentInChildren<T>(GameObject go, bool includeInactive) where T : Component
    {
        // The first component found is returned, or null when there is none; inactive children
        // count only when includeInactive is true.
        T[] all = go.GetComponentsInChildren<T>(includeInactive);
        return all.Length > 0 ? all[0] : null;
    }

    public static Transform FindChildByName(Transform root, string name)
    {
        // Depth-first search: each child is checked, then its whole subtree, before the next
        // sibling. The root itself is never matched.
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            child = FindChildByName(child, name);
            if (child != null)
            {
                return child;
            }
        }
        return null;
    }
}
