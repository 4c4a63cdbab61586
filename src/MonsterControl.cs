/*
 * Bobs the object vertically: a velocity of 0.9·cos(3t) gives an offset of 0.3·sin(3t), so it
 * swings ±0.3 units.
 */
using UnityEngine;

public class MonsterControl : MonoBehaviour
{
    private float time;

    void Update()
    {
        time += Time.deltaTime;
        transform.position += Vector3.up * Mathf.Cos(time * 3f) * 0.9f * Time.deltaTime;
    }
}
