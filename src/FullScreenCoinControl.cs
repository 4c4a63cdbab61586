/*
 * In one pass, pulls certain collectible items within 5 units toward this object, then removes
 * itself. Start only acts when a local player exists. It then plays a sound, adds a 2-second
 * effect on the player and checks each collider on the ItemAndTrap layer in range. Each listed
 * item without a FlyObjControl is turned into SanXiaoShi if needed and passed to DoFly. DoFly
 * disables the item's collider and flies it here after 0.25 seconds, then sends
 * OnMeetScenceInteractItem with the item to the player. The component destroys itself at the end
 * of Start whether or not a player exists.
 */
using UnityEngine;
using GameCommon;

public class FullScreenCoinControl : MonoBehaviour
{
    float radius = 5f;

    void Start()
    {
        if (GameFlow.Instance.LocalPlayerObj)
        {
            AudioController.Instance.Play(SoundID.FlyCoin, false);
            EffectAssetManager.CreateEffect("effect_dianjin", GameFlow.Instance.LocalPlayerObj.transform, (GameObject o) =>
            {
                EffectAssetManager.DestroyEffect(o, 2f);
            });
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
                            si.InnerData.type == InteractItemType.Coin ||
                            si.InnerData.type == InteractItemType.Monster23 ||
                            si.InnerData.type == InteractItemType.Monster21 ||
                            si.InnerData.type == InteractItemType.Monster19 ||
                            si.InnerData.type == InteractItemType.Monster20 ||
                            si.InnerData.type == InteractItemType.WuJin ||
                            si.InnerData.type == InteractItemType.Monster22 ||
                            si.InnerData.type == InteractItemType.Monster17 ||
                            si.InnerData.type == InteractItemType.SanXiaoShi)
                        {
                            // SanXiaoShi items already have that type, so only the other listed
                            // types are changed before flying.
                            if (si.InnerData.type != InteractItemType.SanXiaoShi)
                            {
                                si.ChangeItemType(InteractItemType.SanXiaoShi);
                            }
                            DoFly(si);
                        }
                    }
                }
            }
        }
        Destroy(this);
    }

    void DoFly(ScenceInteractItem si)
    {
        // A disabled collider is no longer returned by overlap queries, so the flying item is not
        // picked up again.
        si.collider.enabled = false;
        // The flight aims at this object's transform; because a callback is given, the
        // FlyObjControl is not destroyed on arrival.
        si.gameObject.AddComponent<FlyObjControl>().StartMove(transform, 0.25f, () =>
        {
            GameFlow.Instance.LocalPlayerObj.SendMessage("OnMeetScenceInteractItem", si, SendMessageOptions.DontRequireReceiver);
        });
    }
}
