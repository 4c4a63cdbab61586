/*
 * Pulls nearby coins toward this object each frame. Any coin item within 5 units on the item
 * layer, and not already flying, gets a FlyObjControl that moves it to this transform.
 */
using GameCommon;
using UnityEngine;

public class MagnetControl : MonoBehaviour
{
    public bool globalGame;
    private float time;

    void Update()
    {
        time += Time.deltaTime;
        // A non-global magnet removes itself after 8 seconds; a global one never expires.
        if (!globalGame && time > 8f)
        {
            Destroy(this);
            return;
        }
        foreach (Collider c in Physics.OverlapSphere(transform.position, 5f, 1 << (int)ELayerMask.ItemAndTrap))
        {
            ScenceInteractItem si = c.GetComponent<ScenceInteractItem>();
            if (si != null && si.InnerData.type >= InteractItemType.Coin_Copper && si.InnerData.type <= InteractItemType.Coin_Double_Gold && c.GetComponent<FlyObjControl>() == null)
            {
                si.gameObject.AddComponent<FlyObjControl>().StartMove(transform, 0f, 0.3f);
            }
        }
    }
}
