/*
 * Start-of-run sprint: adds 3 to the player's move speed and turns on invincibility with an
 * effect, and OnDestroy undoes both. The component removes itself after 5 seconds, or as soon as
 * the game leaves endless mode.
 */
using UnityEngine;
using GameCommon;

/// <summary>
/// 开局冲刺：限时无敌并加速
/// </summary>
public class StartSprintControl : MonoBehaviour
{
    float time = 0;
    float existTime = 5;

    GameObject effectObj;
    PlayerBehaviour pb = null;

    #region Unity API

    // Use this for initialization
    void Start()
    {
        if (GameFlow.Instance.LocalPlayerObj)
        {
            // 开启无敌保护模式
            (GameFlow.Instance.GetState((long)GameState.GameMode_Endless) as G_EndlessMode).invincible = true;
            EffectAssetManager.CreateEffect("hudun_01", transform, (o) =>
            {
                effectObj = o;
            });

            pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
            // OnDestroy subtracts the same 3.
            pb.PawnContorl.moveSpeed += 3;
        }
    }

    void Update()
    {
        time += Time.deltaTime;
        if (time > existTime)
        {
            Destroy(this);
        }

        // Leaving endless mode ends the sprint early.
        if (GameFlow.Instance.CurrentState != (long)GameState.GameMode_Endless)
        {
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        // Started with no player: nothing was boosted, protected or shown.
        if (pb == null)
        {
            return;
        }
        // Removes the boost added in Start.
        pb.PawnContorl.moveSpeed -= 3;
        // A negative speed after removing the boost is replaced by 3.
        if (pb.PawnContorl.moveSpeed < 0)
        {
            pb.PawnContorl.moveSpeed = 3;
        }
        // 关闭无敌保护模式（用无敌盾可能会提前结束）
        if (GameFlow.Instance.LocalPlayerObj.GetComponent<ShieldControl>() == null)
        {
            (GameFlow.Instance.GetState((long)GameState.GameMode_Endless) as G_EndlessMode).invincible = false;
        }

        if (effectObj)
        {
            Destroy(effectObj);
        }

    }

    #endregion

}
