// Stand-in for Unity's UnityEngine.Time, Input, KeyCode, Application and Debug, written for this project's callers.
using System;

namespace UnityEngine;

public sealed class Time
{
    public static float deltaTime { get; private set; }
    public static float time { get; private set; }
    public static float unscaledDeltaTime { get; private set; }
    public static float timeScale { get; set; } = 1f;

    internal static void Advance(float dt, int frame)
    {
        unscaledDeltaTime = dt;
        deltaTime = dt * timeScale;
        time += deltaTime;
    }

    internal static void ResetClock()
    {
        deltaTime = time = unscaledDeltaTime = 0f;
        timeScale = 1f;
    }
}

public sealed class Input
{
    public static bool GetKeyDown(KeyCode key) => EngineHost.downKeys.Contains(key);
}

public enum KeyCode
{
    Escape = 27
}

public sealed class Application
{
    public static bool isEditor => false;
    public static int targetFrameRate { get; set; } = -1;

    /// <summary>
    /// This does not end the process, unlike a Unity player; it logs and sets
    /// EngineHost.QuitRequested for the host to act on.
    /// </summary>
    public static void Quit()
    {
        Debug.Log("Application.Quit");
        EngineHost.QuitRequested = true;
    }
}

public sealed class Debug
{
    public static void Log(object message) => Write(message?.ToString() ?? "Null");
    public static void LogWarning(object message) => Write("Warning: " + message);
    public static void LogError(object message) => Write("Error: " + message, true);

    public static void LogException(Exception exception)
    {
        string text = exception.ToString();
        int a = text.IndexOf("\n   at System.Reflection.", StringComparison.Ordinal), b = text.IndexOf("\n   at InvokeStub_", StringComparison.Ordinal);
        int cut = a < 0 ? b : b < 0 ? a : Math.Min(a, b);
        Write("Error: " + (cut < 0 ? text : text.Substring(0, cut)), true);
    }

    private static void Write(string text, bool error = false)
    {
        EngineHost.ErrorCount += error ? 1 : 0;
        (EngineHost.LogHandler ?? Console.WriteLine)(text);
    }
}
