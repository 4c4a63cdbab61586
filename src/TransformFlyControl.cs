/*
 * Flies the unit along a path with Pawn movement off. On arrival it turns movement back on,
 * switches to state 12, then calls the caller's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TransformFlyControl : PathMoveControl
{
    public void MoveInWorldSpace(float costTime, List<Vector3> path, Action onFinish)
    {
        UnitBehaviour unit = GetComponent<UnitBehaviour>();
        unit.PawnContorl.enablePawnMove = false;
        MoveInWorldSpace(costTime, path, () =>
        {
            unit.PawnContorl.enablePawnMove = true;
            unit.SetState(12);
            if (onFinish != null)
            {
                onFinish();
            }
        }, false);
    }
}
