/*
 * Makes a scene item wait for the local player to reach it, then reports the meeting. Start gives
 * up if there is no ScenceInteractItem, waits a frame and removes the box collider. Each frame it
 * then compares the player's position with a point 0.3 below the item. Within 0.4 units it sends
 * OnMeetScenceInteractItem to the player once and ends.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 金币动作控制
/// </summary>
public class CoinControl : MonoBehaviour
{
    private Transform mTrans;

    /// <summary>
    /// The local player trans.
    /// </summary>
    public Transform playerTransform
    {
        get
        {
            if (mTrans == null)
            {
                // Points at the local player; it is looked up once and then cached.
                mTrans = GameFlow.Instance.LocalPlayerObj.transform;
            }
            return mTrans;
        }
    }

    private ScenceInteractItem _item;

    private IEnumerator Start()
    {
        _item = GetComponent<ScenceInteractItem>();
        if (_item == null)
        {
            Destroy(this);
            yield break;
        }
        yield return null;
        Destroy(_item.GetComponent<BoxCollider>());
        // Captured once, so any later movement of the item is not followed.
        Vector3 itemPos = _item.transform.position + Vector3.down * 0.3f;//拾取时在手部的位置
        while (true)
        {
            yield return null;
            if (Vector3.Distance(itemPos, playerTransform.position) < 0.4f)
            {
                playerTransform.gameObject.SendMessage("OnMeetScenceInteractItem", _item, SendMessageOptions.DontRequireReceiver);
                break;
            }
        }
    }
}
