/*
 * Stores a speed and plays the default clip of the first Animation found under this object.
 */
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour
{
    public float transformSpeed;

    public void TransformAnimation(float speed)
    {
        transformSpeed = speed;
        Animation anim = GetComponentInChildren<Animation>();
        if (anim)
        {
            anim.Play();
        }
    }
}
