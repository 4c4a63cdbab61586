/*
 * For five seconds after being added, hits the player's current boss every frame and flings off
 * trap and monster items in range, then removes itself.
 */
using UnityEngine;

public class TransformMissileControl : MonoBehaviour
{
    private float time;

    void Update()
    {
        time += Time.deltaTime;
        if (time > 5f)
        {
            Destroy(this);
            return;
        }
        PlayerBehaviour pb = GetComponent<PlayerBehaviour>();
        // Hit is called once per frame, so the number of hits depends on the frame rate.
        if (pb.FightingBoss)
        {
            pb.FightingBoss.Hit();
        }
        // The radius-6 sphere is centred 6 units ahead, reaching from the player to 12 units
        // ahead; items already moving are skipped.
        foreach (Collider c in Physics.OverlapSphere(transform.position + Vector3.forward * 6f, 6f, 1 << (int)ELayerMask.ItemAndTrap))
        {
            ScenceInteractItem si = c.GetComponent<ScenceInteractItem>();
            string type = si != null ? si.InnerData.type.ToString() : "";
            if ((type.StartsWith("Trap_") || type.StartsWith("Monster_")) && c.GetComponent<PathMoveControl>() == null)
            {
                PathMoveControl.FlyOff(si.gameObject, true);
            }
        }
    }
}
