/*
 * Keeps a boss at a fixed offset from the local player until Hit marks it dead. After that it
 * sinks at 10 units per second until RemoveBoss destroys it and clears the player's FightingBoss
 * link.
 */
using UnityEngine;

public class BossBehaviour : MonoBehaviour
{
    public enum eBossState
    {
        Alive,
        Death
    }

    public Vector3 offset = new Vector3(0f, 2f, 12f);

    public eBossState State { get; private set; }

    void Start()
    {
        // The 2×2×3 box is a trigger, so contacts raise trigger events instead of physical
        // collisions.
        BoxCollider box = gameObject.AddComponent<BoxCollider>();
        box.size = new Vector3(2f, 2f, 3f);
        box.isTrigger = true;
    }

    void LateUpdate()
    {
        GameObject player = GameFlow.Instance.LocalPlayerObj;
        if (State == eBossState.Death)
        {
            transform.position += Vector3.down * 10f * Time.deltaTime;
        }
        else if (player)
        {
            transform.position = player.transform.position + offset;
        }
    }

    public void Hit()
    {
        State = eBossState.Death;
    }

    public void RemoveBoss(PlayerBehaviour pb)
    {
        Destroy(gameObject);
        if (pb)
        {
            pb.FightingBoss = null;
        }
    }
}
