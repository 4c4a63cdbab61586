// Stand-in for EasyTouch (touch-down event and Gesture): the host raises touches with FireTouchDown.
using UnityEngine;

public class Gesture
{
}

public class EasyTouch : MonoBehaviour
{
    public delegate void TouchDownHandler(Gesture gesture);

    public static event TouchDownHandler On_TouchDown;

    public static void FireTouchDown()
    {
        if (On_TouchDown != null)
        {
            On_TouchDown(new Gesture());
        }
    }
}
