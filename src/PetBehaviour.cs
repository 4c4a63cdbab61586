/*
 * Keeps a pet at a fixed offset from its player after all Updates, facing a set yaw. A pet with
 * SkillType 2 adds a GoldConverterControl to the player every 10 seconds if the player has none.
 */
using UnityEngine;

public class PetBehaviour : MonoBehaviour
{
    public int SkillType;
    private PlayerBehaviour target;
    private Vector3 offset;
    private float timer;

    public void SetFollow(PlayerBehaviour target, Vector3 relativePos, float angle)
    {
        this.target = target;
        offset = relativePos;
        transform.rotation = Quaternion.Euler(0f, angle, 0f);
    }

    void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        transform.position = target.transform.position + offset;
        if (SkillType == 2 && (timer += Time.deltaTime) >= 10f)
        {
            timer = 0f;
            if (!target.GetComponent<GoldConverterControl>())
            {
                target.gameObject.AddComponent<GoldConverterControl>();
            }
        }
    }
}
