/*
 * Lifts the object at 2.5 units per second for 0.3 seconds, about 0.75 units, then removes itself.
 */
using UnityEngine;

public class RandomBlockControl : MonoBehaviour
{
    private float time;

    void Update()
    {
        time += Time.deltaTime;
        transform.position += Vector3.up * 2.5f * Time.deltaTime;
        if (time >= 0.3f)
        {
            Destroy(this);
        }
    }
}
