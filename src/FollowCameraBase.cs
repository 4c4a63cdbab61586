/*
 * Camera rig that, on every LateUpdate, moves to the look-at target plus an offset and keeps a
 * fixed 15-degree downward tilt; subclasses can smooth the height through FollowY. Awake registers
 * it in RuntimeGlobalValue, and the static setters use that entry to retarget it with either the
 * normal offset or the higher, farther boss offset.
 */
using UnityEngine;

public class FollowCameraBase : MonoBehaviour
{
    public Transform lookAtTarget;
    public bool targetTurboMode;
    public Vector3 offset = new Vector3(0f, 3f, -6f);

    void Awake()
    {
        RuntimeGlobalValue.FollowCameraObj = gameObject;
        RuntimeGlobalValue.FollowCamera = this;
    }

    public static void SetCamera_Normal(Transform target)
    {
        RuntimeGlobalValue.FollowCamera.lookAtTarget = target;
        RuntimeGlobalValue.FollowCamera.offset = new Vector3(0f, 3f, -6f);
    }

    public static void SetCamera_Boss(Transform target)
    {
        RuntimeGlobalValue.FollowCamera.lookAtTarget = target;
        RuntimeGlobalValue.FollowCamera.offset = new Vector3(0f, 4f, -9f);
    }

    protected virtual float FollowY(float current, float wanted)
    {
        return wanted;
    }

    void LateUpdate()
    {
        if (!lookAtTarget)
        {
            return;
        }
        Vector3 pos = lookAtTarget.position + offset;
        if (targetTurboMode)
        {
            // Turbo mode pulls the camera back two more units along z.
            pos.z -= 2f;
        }
        pos.y = FollowY(transform.position.y, pos.y);
        transform.position = pos;
        transform.rotation = Quaternion.Euler(15f, 0f, 0f);
    }
}
