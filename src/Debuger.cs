/*
 * Small helpers: logging forwarded to Unity's Debug.Log, a fixed 30 fps target, a component that
 * keeps its object across scene loads, and a holder for a scene's length, resource name and sky
 * material.
 */
using UnityEngine;

public static class Debuger
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }
}

public static class FramesPerSecond
{
    public static void AutoSetQuality()
    {
        Application.targetFrameRate = 30;
    }
}

public class DontDestroy : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}

public class SceneRoot : MonoBehaviour
{
    public float Length;
    public string ResName;
    public Material SkyMaterial;
}
