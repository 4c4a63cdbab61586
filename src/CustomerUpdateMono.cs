/*
 * Runs callbacks after a delay from a single object that persists across scene loads and is
 * created on first use of Instance. SetTimer stores the due time, and each Update fires and
 * removes every timer whose time has come.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CustomerUpdateMono : MonoBehaviour
{
    private static CustomerUpdateMono _instance;
    private readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();

    public static CustomerUpdateMono Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("CustomerUpdateMono");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<CustomerUpdateMono>();
            }
            return _instance;
        }
    }

    public void SetTimer(float delay, Action callback)
    {
        timers.Add(new KeyValuePair<float, Action>(Time.time + delay, callback));
    }

    void Update()
    {
        // The loop walks a snapshot, so a callback may call SetTimer without breaking iteration; a
        // timer added that way is first checked on a later frame.
        foreach (KeyValuePair<float, Action> t in timers.ToArray())
        {
            if (Time.time >= t.Key)
            {
                timers.Remove(t);
                t.Value();
            }
        }
    }
}
