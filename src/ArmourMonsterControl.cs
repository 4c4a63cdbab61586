/*
 * Patrols the object back and forth along world x at one unit per second, reversing direction each
 * time 1.5 seconds have built up.
 */
using UnityEngine;

public class ArmourMonsterControl : MonoBehaviour
{
    private float time;
    private float dir = 1f;

    void Update()
    {
        time += Time.deltaTime;
        if (time > 1.5f)
        {
            time = 0f;
            dir = -dir;
        }
        transform.position += Vector3.right * dir * Time.deltaTime;
    }
}
