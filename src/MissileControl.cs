/*
 * Moves the object toward −z at speed units per second, but only while it is less than 40 units
 * ahead of the local player.
 */
using UnityEngine;

public class MissileControl : MonoBehaviour
{
    public float speed = 8f;

    void Update()
    {
        GameObject player = GameFlow.Instance.LocalPlayerObj;
        if (player && transform.position.z - player.transform.position.z < 40f)
        {
            transform.position += Vector3.back * speed * Time.deltaTime;
        }
    }
}
