/*
 * For a few seconds, turns ZhuYi items near this object into gold coins. Start attaches an effect
 * to the local player and keeps the instance so it can be removed later. It then schedules
 * OnUpdate. Each call changes every ZhuYi item on the ItemAndTrap layer within 1.5 units to
 * GoldCoin, skipping items that carry a FlyObjControl. Once the counter passes existTime, the
 * effect and the component are destroyed.
 */
using UnityEngine;

public class EnergyUpControl : MonoBehaviour
{
    float existTime = 5f;//存在时间，时间到销毁对象
    float time = 0;
    float radius = 1.5f;//检测半径

    GameObject effectObj = null;

    void Start()
    {
        EffectAssetManager.CreateEffect("effect_citie_all", GameFlow.Instance.LocalPlayerObj.transform, (GameObject o) =>
            {
                effectObj = o;
            });
        // Runs every 0.05 seconds; time adds that interval per call.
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
                    if (si.InnerData.type == GameCommon.InteractItemType.ZhuYi)
                    {
                        si.ChangeItemType(GameCommon.InteractItemType.GoldCoin);
                    }
                }
            }
        }
        // The counter exceeds 5 after about a hundred calls.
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
