/*
 * Moves an object along world points at a constant speed, or flings it in a falling arc when no
 * path is set. MoveInWorldSpace turns a duration into a speed for MoveWorldBySpeed. Update then
 * steps toward each point in turn and reports each step to a Pawn on the same object. After the
 * last point it removes the component and then calls the finish callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PathMoveControl : MonoBehaviour
{
    private List<Vector3> path;
    private int index;
    private float speed;
    private Action onFinish;
    private Vector3 flyVelocity;
    private float spin;

    /// <summary>
    /// Turns off the collider, launches the object up and forward, optionally tumbles it at 720
    /// degrees per second, and destroys it after one second.
    /// </summary>
    public static void FlyOff(GameObject go, bool rotate)
    {
        Collider c = go.GetComponent<Collider>();
        if (c)
        {
            c.enabled = false;
        }
        PathMoveControl move = go.AddComponent<PathMoveControl>();
        move.flyVelocity = new Vector3(0f, 8f, 12f);
        move.spin = rotate ? 720f : 0f;
        Destroy(go, 1f);
    }

    public void MoveInWorldSpace(float costTime, List<Vector3> path, Action onFinish, bool lookForward)
    {
        float length = 0f;
        Vector3 last = transform.position;
        foreach (Vector3 p in path)
        {
            length += (p - last).magnitude;
            last = p;
        }
        // Example: from the origin through (0,0,3) and (0,4,3), the length is 3 + 4 = 7, so a
        // 2-second cost gives 3.5 units per second. A cost of zero or less reaches one point per
        // frame.
        MoveWorldBySpeed(costTime > 0f ? length / costTime : float.MaxValue, path, onFinish, lookForward);
    }

    public void MoveWorldBySpeed(float speed, List<Vector3> path, Action onFinish, bool lookForward)
    {
        this.speed = speed;
        this.path = path;
        this.onFinish = onFinish;
        index = 0;
    }

    void Update()
    {
        float dt = Time.deltaTime;
        if (path == null)
        {
            // Gravity of 20 against the starting 8 upward makes the object peak after 0.4 seconds.
            flyVelocity.y -= 20f * dt;
            transform.position += flyVelocity * dt;
            transform.Rotate(new Vector3(spin * dt, 0f, 0f));
            return;
        }
        Vector3 from = transform.position;
        Vector3 to = Vector3.MoveTowards(from, path[index], speed * dt);
        transform.position = to;
        Pawn pawn = GetComponent<Pawn>();
        if (pawn)
        {
            pawn.Moved(to - from);
        }
        // The index advances only when the point is reached exactly, which MoveTowards gives once
        // the point is within one step.
        if (to == path[index] && ++index >= path.Count)
        {
            path = null;
            Destroy(this);
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }
}
