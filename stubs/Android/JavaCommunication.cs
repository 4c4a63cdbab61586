// Stand-in for the Android bridge (operator billing SDK, analytics events, exit dialog, SDK start-up): answers locally.
using System;
using UnityEngine;

public class JavaCommunication
{
    public static int SignatureVerify = 1;
    public static int OperatorId = 0;
    public static int SoundEnable = 1;

    private static JavaCommunication instance;
    private static int nextPurchaseResult = 1;

    public static JavaCommunication Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new JavaCommunication();
            }
            return instance;
        }
    }

    public static void SetNextPurchaseResult(int result)
    {
        nextPurchaseResult = result;
    }

    public void InitSDK()
    {
        Debug.Log("JavaCommunication.InitSDK");
    }

    public void OnTDEvent(string eventId, string label, string key)
    {
        Debug.Log("TD event: " + eventId + " / " + label + " / " + key);
    }

    public void Exit(Action<string> onResult)
    {
        Debug.Log("JavaCommunication.Exit");
        onResult("1");
    }

    public void Purchase(int payId, Action<int> onResult)
    {
        Debug.Log("JavaCommunication.Purchase " + payId);
        // Unlike a real billing flow, this answers at once with the preset result and then resets
        // it to 1, so one SetNextPurchaseResult covers one purchase.
        int result = nextPurchaseResult;
        nextPurchaseResult = 1;
        onResult(result);
    }
}
