/*
 * Holds two skill integers on the mount's object and has no behaviour.
 */
using UnityEngine;

public class MountBehaviour : MonoBehaviour
{
    public int SkillOne;
    public int SkillTwo;
}
