/*
 * Carries the local player once: it enters state 8 and flies at 25 units per second through a
 * point 3 up and 10 ahead to one 0.5 up and 20 ahead, then enters state 12.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransportControl : MonoBehaviour
{
    private bool used;

    public void InitTransport()
    {
        GameObject player = GameFlow.Instance.LocalPlayerObj;
        if (used || !player)
        {
            return;
        }
        used = true;
        UnitBehaviour unit = player.GetComponent<UnitBehaviour>();
        Vector3 pos = player.transform.position;
        List<Vector3> path = new List<Vector3> { pos + new Vector3(0f, 3f, 10f), pos + new Vector3(0f, 0.5f, 20f) };
        unit.SetState(8);
        player.AddComponent<PathMoveControl>().MoveWorldBySpeed(25f, path, () => unit.SetState(12), false);
    }
}
