/*
 * Smooths the follow camera's height toward the target with a lerp. A jump of more than 10 units
 * snaps instead, unless ForceSmoothY is set, which also lowers the rate from 8 to 2.
 */
using UnityEngine;

public class FollowCamera_Normal : FollowCameraBase
{
    public bool ForceSmoothY;

    protected override float FollowY(float current, float wanted)
    {
        if (!ForceSmoothY && Mathf.Abs(wanted - current) > 10f)
        {
            return wanted;
        }
        return Mathf.Lerp(current, wanted, (ForceSmoothY ? 2f : 8f) * Time.deltaTime);
    }
}
