/*
 * Gives timed invincibility. Start turns on the endless mode's invincible flag and attaches a
 * shield effect to the local player. After existTime seconds the component removes the effect and
 * itself, clearing the flag only when no other ShieldControl remains on the object.
 */
using UnityEngine;
using GameCommon;

/// <summary>
/// 玩家身边圆球（无敌状态）
/// </summary>
public class ShieldControl : MonoBehaviour
{
    /// <summary>
    /// Read in Start, so it must be set before the first frame; MissileItem lasts 6 seconds instead
    /// of 5.
    /// </summary>
    public InteractItemType ControlType;

    float time = 0;
    float existTime = 5;

    GameObject effectObj;

    #region Unity API

    // Use this for initialization
    void Start()
    {
        if (GameFlow.Instance.LocalPlayerObj)
        {
            // 开启无敌保护模式
            (GameFlow.Instance.GetState((long)GameState.GameMode_Endless) as G_EndlessMode).invincible = true;
            // The effect arrives through the callback and is kept so it can be removed at expiry.
            EffectAssetManager.CreateEffect("effect_hudun_all", GameFlow.Instance.LocalPlayerObj.transform,(o)=>
                {
                    effectObj = o;
                });
            if (ControlType == InteractItemType.MissileItem)
            {
                existTime = 6;
            }
        }
    }

    void Update()
    {
        time += Time.deltaTime;
        if (time > existTime)
        {
            if (effectObj)
            {
                Destroy(effectObj);
            }
            // Another shield still on the player keeps the protection until it ends too.
            if (GetComponents<ShieldControl>().Length == 1)
            {
                (GameFlow.Instance.GetState((long)GameState.GameMode_Endless) as G_EndlessMode).invincible = false;
            }
            Destroy(this);
        }
    }

    #endregion

}
