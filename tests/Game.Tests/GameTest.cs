using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the scene the way the example does, on an empty save, and steps frames.
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();
    private readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json");

    protected GameTest()
    {
        EngineHost.PrefsPath = prefs;
        EngineHost.LogHandler = line => Log.Add(line);
        EngineHost.Reset();
        // A fresh process: the game's plain singletons start again.
        foreach (Type type in typeof(GameFlow).Assembly.GetTypes())
        {
            FieldInfo field = type.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
            if (field != null && !field.FieldType.IsSubclassOf(typeof(UnityEngine.Object)))
            {
                field.SetValue(null, null);
            }
        }
    }

    public void Dispose()
    {
        EngineHost.Reset();
        File.Delete(prefs);
    }

    protected void Run(float seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds / Scene.FrameTime); i++)
        {
            EngineHost.Step(Scene.FrameTime);
        }
    }

    protected void RunUntil(Func<bool> done, float maxSeconds, string what)
    {
        for (int i = 0; i < Mathf.RoundToInt(maxSeconds / Scene.FrameTime) && !done(); i++)
        {
            EngineHost.Step(Scene.FrameTime);
        }
        Assert.True(done(), what);
    }

    protected bool Logged(string text)
    {
        return Log.Exists(line => line.Contains(text));
    }
}
