/*
 * Marks special items near this object for a limited time. Start only acts when a local player
 * exists. It then plays a sound, spawns an effect on the player that is removed after 2 seconds,
 * and schedules DetectEnergy. Each scan looks for ItemAndTrap colliders within radius 3. It adds
 * an EnergyShowControl to every ZhuYi item whose simpleData is "I" and that has none yet. The
 * component removes itself once its counter passes existTime.
 */
using UnityEngine;
using GameCommon;

public class EnergyDetectControl : MonoBehaviour
{
    float existTime = 3f;//存在时间，时间到销毁对象
    float time = 0;
    float radius = 3.0f;//检测半径

    GameObject effectObj = null;

	void Start () 
	{
        if (GameFlow.Instance.LocalPlayerObj)
        {
            AudioController.Instance.Play(SoundID.FlyCoin, false);
            EffectAssetManager.CreateEffect("effect_dianjin", GameFlow.Instance.LocalPlayerObj.transform, (GameObject o) => 
            {
                EffectAssetManager.DestroyEffect(o, 2f);
            });
            // Scans every 0.5 seconds starting after 1 second; time adds that interval per call.
            InvokeRepeating("DetectEnergy", 1f, 0.5f);
        }
	}

    void DetectEnergy()
    {
        if (GameFlow.Instance.LocalPlayerObj)
        {
            // Shifting 1 by the layer index builds a mask that matches that single layer.
            int layer = 1 << (int)ELayerMask.ItemAndTrap;

            Collider[] _colliders = Physics.OverlapSphere(transform.position, radius, layer);
            foreach (Collider _col in _colliders)
            {
                ScenceInteractItem si = _col.GetComponent<ScenceInteractItem>();
                if (si != null)
                {
                    if (_col.GetComponent<EnergyShowControl>() == null)
                    {
                        if (si.InnerData.type == InteractItemType.ZhuYi)
                        {
                            if (si.InnerData.simpleData == "I")
                            {
                                si.gameObject.AddComponent<EnergyShowControl>();
                            }
                        }
                    }
                }
            }
        }
        // With 0.5 added per scan and existTime 3, the seventh scan (time 3.5) ends it, about 4
        // seconds after Start.
        time += 0.5f;
        if (time > existTime)
        {
            if (effectObj)
            {
                Destroy(effectObj);
            }
            Destroy(this);
        }
    }
}
