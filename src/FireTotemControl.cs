/*
 * Every frame it checks whether the totem is less than 3 units ahead of the local player along z,
 * or behind it. If so, it hides the totem's fire child and shows its ring child.
 */
using UnityEngine;

public class FireTotemControl : MonoBehaviour
{
    Transform playerObj;

    float atkDistance = 3f;

	void Start () 
	{
        playerObj = GameFlow.Instance.LocalPlayerObj.transform;
	}
	
	void Update () 
	{
        if ((transform.position.z - playerObj.position.z) < atkDistance)
        {
            transform.FindChild("monster_04_firetotem_fire").gameObject.SetActive(false);
            transform.FindChild("monster_04_firetotem_huohuan").gameObject.SetActive(true);
        }
	}
}
