/*
 * Holds a unit on a wall while it stays inside the wall's vertical extent, and returns it to state
 * 12 once it lands. Begin picks a facing angle from the touched side and derives bottom and top
 * limits from the collider height. It then configures and enters state 16 and starts Checking.
 * Checking first waits for the unit's height in the wall's local space to leave those limits, and
 * turns gravity back on when it does. It then waits for ground contact before resetting the jump
 * flag and the stored angle.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// “爬墙”控制器
/// </summary>
public class ClimbingWallControl : MonoBehaviour
{
    private UnitBehaviour pb;
    private Transform wallTrans;//墙的Transform
    private float wallBottom;//墙的底部，相对于墙体的“本地坐标”
    private float wallTop;//墙的顶部，相对于墙体的“本地坐标”

    /// <summary>
    /// 开始爬墙
    /// </summary>
    public void Begin(ScenceInteractItem si)
    {
        pb = gameObject.GetComponent<UnitBehaviour>();
        float angle = 0;
        if (si.touchSide == ScenceInteractItem.TouchSide.Forward)
        {
            angle = 0;
        }
        else if (si.touchSide == ScenceInteractItem.TouchSide.Back)
        {
            angle = 180;
        }
        else
        {
            // Only front and back contacts can be climbed; any other side removes the controller
            // before any state is changed.
            Destroy(this);
            return;
        }

        wallTrans = si.transform;
        // Example: a collider 4 high gives limits of -2.25 and 1.9, so the bottom reaches slightly
        // below the wall and the top stops just short of it.
        wallBottom = -si.colliderSize.y * 0.5f - 0.25f;
        wallTop = si.colliderSize.y * 0.5f - 0.1f;
        (pb.GetState(16) as P_ClimbingWallState).SetParam(angle);
        pb.SetState(16);
        StartCoroutine("Checking");
    }

    /// <summary>
    /// 开启检测
    /// </summary>
    /// <returns></returns>
    private IEnumerator Checking()
    {
        while (true)
        {
            float playerY = wallTrans.InverseTransformPoint(pb.transform.position).y;
            if (playerY < wallBottom || playerY > wallTop)
            {
                pb.PawnContorl.useGravity = true;
                break;
            }
            yield return null;
        }
        //落地则停止“停靠”状态,进入“静止”状态
        while (true)
        {
            if (pb.PawnContorl.isGrounded)
            {
                // Waits one more frame after landing before leaving the climbing state.
                yield return null;
                pb.JumpingFlag = 0;
                (pb.GetState(16) as P_ClimbingWallState).SetParam(0);
                pb.SetState(12);
                yield break;
            }
            yield return null;
        }
    }
}
