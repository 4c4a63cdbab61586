/*
 * Takes over the camera for an interact item. Begin turns off the follow camera and puts this
 * object at the item's configured point and rotation. About two seconds later, Update turns
 * following back on and removes this component; an item with no camera parameter removes it at
 * once.
 */
using GameCommon;
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    private float time = 2f;

    public void Begin(ScenceInteractItem item)
    {
        IIParam_Camera p = item.InnerData.GetParam<IIParam_Camera>();
        if (p == null)
        {
            Destroy(this);
            return;
        }
        RuntimeGlobalValue.FollowCamera.enabled = false;
        transform.position = item.transform.TransformPoint(Helper.ToUnityVector3(p.targetPos));
        transform.rotation = Quaternion.Euler(Helper.ToUnityVector3(p.targetRot));
    }

    void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0f)
        {
            RuntimeGlobalValue.FollowCamera.enabled = true;
            Destroy(this);
        }
    }
}
