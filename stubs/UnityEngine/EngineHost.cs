// Stand-in for Unity's player loop: the host API (reset, step one frame, keys, clicks) and the object lifecycle, written for this project's callers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public static class EngineHost
{
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal static int templateDepth;
    internal static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>(), downKeys = new HashSet<KeyCode>();
    private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
    private static string prefsPath = Path.Combine(AppContext.BaseDirectory, "playerprefs.json");

    public static bool QuitRequested { get; set; }
    public static int ErrorCount { get; set; }
    public static int FrameCount { get; private set; }
    public static Action<string> LogHandler { get; set; } = Console.WriteLine;

    public static string PrefsPath
    {
        get => prefsPath;
        set
        {
            prefsPath = value;
            PlayerPrefs.Load();
        }
    }

    public static void Reset()
    {
        foreach (GameObject go in scene.ToArray())
        {
            DestroyNow(go.transform.root.go);
        }
        scene.Clear();
        pendingDestroys.Clear();
        Scheduler.Clear();
        Physics.contacts.Clear();
        pressedKeys.Clear();
        downKeys.Clear();
        Resources.ClearCache();
        Time.ResetClock();
        AudioListener.volume = 1f;
        QuitRequested = false;
        ErrorCount = FrameCount = 0;
        PlayerPrefs.Load();
    }

    public static void PressKey(KeyCode key) => pressedKeys.Add(key);

    public static bool Click(string objectName)
    {
        GameObject go = scene.Find(g => g.name == objectName && g.activeInHierarchy);
        if (go != null)
        {
            Messages.SendToObject(go, "OnClick", false, null);
        }
        return go != null;
    }

    public static void Step(float deltaTime)
    {
        Time.Advance(deltaTime, ++FrameCount);
        downKeys.Clear();
        downKeys.UnionWith(pressedKeys);
        pressedKeys.Clear();
        for (int pass = 0; pass < 10 && RunPhase("Start"); pass++)
        {
        }
        RunPhase("Update");
        Scheduler.ResumeCoroutines();
        Scheduler.RunInvokes();
        // Trigger enter and exit messages are sent here, after Update, coroutines and Invoke
        // calls, whereas Unity runs physics and its trigger callbacks in the fixed step before
        // Update.
        Physics.UpdateContacts();
        RunPhase("LateUpdate");
        for (int guard = 0; guard < 32 && pendingDestroys.Exists(p => p.Value <= Time.time); guard++)
        {
            List<KeyValuePair<Object, float>> due = pendingDestroys.FindAll(p => p.Value <= Time.time);
            pendingDestroys.RemoveAll(p => p.Value <= Time.time);
            due.ForEach(p => DestroyNow(p.Key));
        }
        downKeys.Clear();
    }

    private static bool RunPhase(string message)
    {
        bool start = message == "Start", any = false;
        foreach (GameObject go in scene.ToArray())
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.started != start && mb.awoken && !mb.destroyed && mb.enabled && go.activeInHierarchy)
                {
                    mb.started = any = true;
                    Messages.Lifecycle(mb, message);
                }
            }
        }
        return any;
    }

    internal static void RefreshTree(GameObject go)
    {
        foreach (Component c in go.components.ToArray())
        {
            RefreshComponent(c);
        }
        foreach (Transform child in go.transform.children.ToArray())
        {
            RefreshTree(child.go);
        }
    }

    internal static void RefreshComponent(Component c)
    {
        if (!(c is MonoBehaviour mb) || mb.go == null || mb.destroyed || mb.dying)
        {
            return;
        }
        if (mb.go.activeInHierarchy && !mb.awoken)
        {
            mb.awoken = true;
            Messages.Lifecycle(mb, "Awake");
        }
        bool on = mb.go.activeInHierarchy && mb.enabled && !mb.destroyed && !mb.dying;
        if (on != mb.enableSent)
        {
            mb.enableSent = on;
            Messages.Lifecycle(mb, on ? "OnEnable" : "OnDisable");
        }
        if (!mb.go.activeInHierarchy)
        {
            Scheduler.Stop(mb, r => true);
        }
    }

    internal static void QueueDestroy(Object obj, float t) => pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(t, 0f)));

    internal static void DestroyNow(Object obj)
    {
        if (obj.destroyed || obj.dying || obj is Transform)
        {
            return;
        }
        if (obj is GameObject g)
        {
            KillObject(g);
            g.transform.parentTransform?.children.Remove(g.transform);
        }
        else if (obj is Component c)
        {
            Goodbye(c);
            c.destroyed = true;
            c.go.components.Remove(c);
        }
        else
        {
            obj.destroyed = true;
        }
    }

    private static void KillObject(GameObject g)
    {
        g.dying = true;
        foreach (Component c in g.components.ToArray())
        {
            Goodbye(c);
        }
        foreach (Transform child in g.transform.children.ToArray())
        {
            KillObject(child.go);
        }
        g.components.ForEach(c => c.destroyed = true);
        g.destroyed = true;
        scene.Remove(g);
    }

    private static void Goodbye(Component c)
    {
        c.dying = true;
        if (c is MonoBehaviour mb)
        {
            Scheduler.Stop(mb, r => true);
            Scheduler.CancelInvoke(mb, null);
            if (mb.enableSent)
            {
                mb.enableSent = false;
                Messages.Lifecycle(mb, "OnDisable");
            }
            if (mb.awoken)
            {
                Messages.Lifecycle(mb, "OnDestroy");
            }
        }
    }
}
