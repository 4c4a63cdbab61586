/*
 * For a limited time, converts GoldCoin and Coin items near this object into SanXiaoShi. When a
 * local player exists, Start lengthens existTime by a RoleAssetmanager value. It then attaches an
 * effect to the player, keeps the instance and schedules OnUpdate. Each call checks ItemAndTrap
 * colliders within 1.5 units, skipping items that have a FlyObjControl. Once the counter passes
 * existTime, the effect and the component are destroyed.
 */
using UnityEngine;
using GameCommon;

public class GoldConverterControl : MonoBehaviour
{
    float existTime = 3f;//存在时间，时间到销毁对象
    float time = 0;
    float radius = 1.5f;//检测半径

    GameObject effectObj = null;

    void Start()
    {
        if (GameFlow.Instance.LocalPlayerObj)
        {
            existTime += RoleAssetmanager.Instance.GetTouchCoinPro();
        }
        EffectAssetManager.CreateEffect("effect_citie_all", GameFlow.Instance.LocalPlayerObj.transform, (GameObject o) =>
        {
            effectObj = o;
        });
        // Checks every 0.05 seconds, and the timer adds that interval.
        InvokeRepeating("OnUpdate", 0f, 0.05f);
    }

    void OnUpdate()
    {
        int layer = 1 << (int)ELayerMask.ItemAndTrap;

        Collider[] _colliders = Physics.OverlapSphere(transform.position, radius, layer);
        foreach (Collider _col in _colliders)
        {
            ScenceInteractItem si = _col.GetComponent<ScenceInteractItem>();
            if (si != null)
            {
                if (_col.GetComponent<FlyObjControl>() == null)
                {
                    if (si.InnerData.type == InteractItemType.GoldCoin ||
                            si.InnerData.type == InteractItemType.Coin)
                    {
                        if (si.InnerData.type != InteractItemType.SanXiaoShi)
                        {
                            si.ChangeItemType(InteractItemType.SanXiaoShi);
                        }
                    }
                }
            }
        }
        // With the 3-second base, about 61 calls run before the counter passes it; each extra
        // second adds about 20 calls.
        time += 0.05f;
        if (time > existTime)
        {
            if (effectObj)
            {
                GameObject.Destroy(effectObj);
            }
            Destroy(this);
        }
    }
}
