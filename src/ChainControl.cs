/*
 * Keeps a unit hanging from a chain that runs between two points, and releases it when it leaves
 * that span. Begin stops any iTween on the object and takes the first two points as the chain
 * ends. It passes the normalized direction to OnBegin, which configures and enters state 15 and
 * snaps the object onto the line, lowered by handOffset. The Checking coroutine then polls every
 * frame. Leaving the segment ends the chain and switches to state 12, while a falling jump close
 * to the line snaps it back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 锁链控制器
/// </summary>
public class ChainControl : MonoBehaviour
{
    private UnitBehaviour pb;

    private Vector3 from = Vector3.zero;
    private Vector3 to = Vector3.zero;

    private float handOffset = 0.45f;

    /// <summary>
    /// points needs at least two entries; only points[0] and points[1] are read.
    /// </summary>
    public void Begin(List<Vector3> points)
    {
        // Halts any running iTween tween so it cannot move the object away from the position set
        // in OnBegin.
        iTween.Stop(gameObject);
        from = points[0];
        to = points[1];
        OnBegin((to - from).normalized);
    }

    private void OnBegin(Vector3 dir)
    {
        pb = gameObject.GetComponent<UnitBehaviour>();
        (pb.GetState(15) as P_ChainingState).SetParam(dir);
        pb.SetState(15);
        transform.position = Helper.GetOnlinePos(from, to, transform.position) + Vector3.down * handOffset;
        StartCoroutine("Checking");
    }

    /// <summary>
    /// 开启检测
    /// </summary>
    /// <returns></returns>
    private IEnumerator Checking()
    {
        // The short wait lets the new state and position settle before the first between-points
        // test.
        yield return new WaitForSeconds(0.1f);
        while (true)
        {
            if (!Helper.IsBetweenTwo(from, to, transform.position))
            {
                // Destroy is deferred to the end of the frame, so the lines below still run.
                Destroy(this);
                pb.JumpingFlag = 0;
                pb.SetState(12);
                pb.PawnContorl.MoveDefault(-1);
                yield break;
            }
            else
            {
                // Re-grabs only while a jump is flagged, the unit is moving down and it is within
                // ten times the frame time of the line, e.g. about 0.17 units at 60 fps.
                if (pb.JumpingFlag > 0 && pb.PawnContorl.fallSpeed < 0 && Helper.GetProjectDis(from, to, transform.position) < Time.deltaTime * 10)
                {
                    transform.position = Helper.GetOnlinePos(from, to, transform.position) + Vector3.down * handOffset;
                    pb.SetState(15);
                }
            }
            yield return null;
        }
    }
}
