// Stand-in for the TalkingData analytics plug-in: logs the calls, sends nothing.
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnEnd()
    {
        Debug.Log("TalkingDataGA.OnEnd");
    }
}
