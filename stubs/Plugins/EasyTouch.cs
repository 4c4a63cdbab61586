// Stand-in for EasyTouch (touch-down event and Gesture): the host raises touches with FireTouchDown.
using UnityEngine;

public class Gesture
{
    public Vector2 position;
}

public class EasyTouch : MonoBehaviour
{
    public delegate void TouchDownHandler(Gesture gesture);

    public static event TouchDownHandler On_TouchDown;

    public static void FireTouchDown(Vector2 position = default(Vector2))
    {
        if (On_TouchDown != null)
        {
            On_TouchDown(new Gesture { position = position });
        }
    }
}
