/*
 * Flies an object toward a target transform and finishes when it arrives. The flight is started by
 * StartMove, or by FlyCoinMove after a path move through two offset points. Either way OnStartMove
 * runs, which after the delay records the start position and the target, and LateUpdate does
 * nothing until then. Each LateUpdate advances percent by deltaTime divided by costTime. It places
 * the object along a Slerp from the start to a point offset above the target, re-aiming when the
 * target moves. On arrival it calls the callback, or destroys itself if there is none.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlyObjControl : MonoBehaviour
{
    Transform playerObj = null;

    public float offset = 0.3f;

    private Vector3 start = Vector3.zero;
    private Vector3 end = Vector3.zero;
    private float percent = 0;
    private float costTime = 0.26f;

    private bool isStart = false;
    private System.Action _callback = null;


    public void StartMove(Transform target, float delay = 0f, System.Action callback = null)
    {
        _callback = callback;
        StartCoroutine(OnStartMove(target, delay));
    }

    /// <summary>
    /// A costTime of 0 makes the step infinite, so the clamp ends the flight on its first frame.
    /// </summary>
    public void StartMove(Transform target, float delay = 0f, float costTime = 0f, System.Action callback = null)
    {
        this.costTime = costTime;
        _callback = callback;
        StartCoroutine(OnStartMove(target, delay));
    }

    public void FlyCoinMove(Transform target, float delay)
    {
        PathMoveControl oPath = gameObject.AddComponent<PathMoveControl>();
        List<Vector3> mPath = new List<Vector3>();
        mPath.Add(gameObject.transform.position + new Vector3(2f, 0.5f, 1.5f));
        mPath.Add(gameObject.transform.position + new Vector3(0, 2.2f, 8f));

        // The flight toward target begins only from the path move's completion callback.
        oPath.MoveInWorldSpace(1, mPath, () =>
            {
                StartCoroutine(OnStartMove(target, delay));
            }, false);
    }

    IEnumerator OnStartMove(Transform target, float delay)
    {
        yield return new WaitForSeconds(delay);

        percent = 0;
        playerObj = target;
        start = transform.position;
        end = playerObj.position + Vector3.up * offset;
    }

    void LateUpdate()
    {
        if (playerObj == null)
        {
            return;
        }
        // Re-aims only when the target has moved more than 0.1 units (squared distance 0.01) from
        // the current end.
        if (((end - playerObj.position).sqrMagnitude) > 0.01f)
        {
            end = playerObj.position + Vector3.up * offset;
        }
        percent += Time.deltaTime / costTime;
        percent = Mathf.Clamp01(percent);
        // Slerp treats the positions as vectors from the world origin, so the path curves instead
        // of running straight.
        transform.position = Vector3.Slerp(start, end, percent);
        if (percent >= 1f)
        {
            if (_callback != null)
            {
                _callback();
            }
            else
            {
                Destroy(this);
            }
        }
    }
}
