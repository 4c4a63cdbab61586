/*
 * Static fields through which scripts share scene objects; nothing here assigns them.
 */
using UnityEngine;

public static class RuntimeGlobalValue
{
    public static GameObject FollowCameraObj;
    public static FollowCameraBase FollowCamera;
    public static GameObject GlbDirLit;
}
