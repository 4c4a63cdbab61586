// Stand-in for Unity's UnityEngine.Time, Input, KeyCode, Application, QualitySettings, Screen, Debug, Gizmos and LayerMask, written for this project's callers.
using System;

namespace UnityEngine;

public sealed class Time
{
    public static float deltaTime { get; private set; }
    public static float time { get; private set; }
    public static float unscaledDeltaTime { get; private set; }
    public static float realtimeSinceStartup { get; private set; }
    public static int frameCount { get; private set; }
    public static float timeScale { get; set; } = 1f;
    public static float fixedDeltaTime { get; set; } = 0.02f;

    internal static void Advance(float dt, int frame)
    {
        frameCount = frame;
        unscaledDeltaTime = dt;
        realtimeSinceStartup += dt;
        deltaTime = dt * timeScale;
        time += deltaTime;
    }

    internal static void ResetClock()
    {
        deltaTime = time = unscaledDeltaTime = realtimeSinceStartup = 0f;
        frameCount = 0;
        timeScale = 1f;
    }
}

public sealed class Input
{
    public static bool GetKeyDown(KeyCode key) => EngineHost.downKeys.Contains(key);
    public static bool GetKey(KeyCode key) => EngineHost.downKeys.Contains(key);
    public static bool GetMouseButtonDown(int button) => false;
}

public enum KeyCode
{
    None = 0,
    Backspace = 8,
    Tab = 9,
    Return = 13,
    Escape = 27,
    Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    UpArrow = 273,
    DownArrow = 274,
    RightArrow = 275,
    LeftArrow = 276,
    Home = 278,
    Menu = 319
}

public enum RuntimePlatform
{
    OSXEditor = 0,
    OSXPlayer = 1,
    WindowsPlayer = 2,
    WindowsEditor = 7,
    IPhonePlayer = 8,
    Android = 11
}

public sealed class Application
{
    public static bool isEditor => false;
    public static RuntimePlatform platform => RuntimePlatform.Android;
    public static int targetFrameRate { get; set; } = -1;
    public static string loadedLevelName => "Game";
    public static string persistentDataPath => AppContext.BaseDirectory;
    public static void LoadLevel(string name) => Debug.Log("Application.LoadLevel(" + name + ") ignored");

    public static void Quit()
    {
        Debug.Log("Application.Quit");
        EngineHost.QuitRequested = true;
    }
}

public sealed class QualitySettings
{
    private static int level = 2;

    public static int vSyncCount { get; set; }
    public static int antiAliasing { get; set; }
    public static int GetQualityLevel() => level;
    public static void SetQualityLevel(int index) => level = index;
    public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
}

public sealed class Screen
{
    public static int width => 1280;
    public static int height => 720;
    public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
}

public sealed class SleepTimeout
{
    public const int NeverSleep = -1, SystemSetting = -2;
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

    public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f)
    {
    }

    public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f)
    {
    }

    private static void Write(string text, bool error = false)
    {
        EngineHost.ErrorCount += error ? 1 : 0;
        (EngineHost.LogHandler ?? Console.WriteLine)(text);
    }
}

public sealed class Gizmos
{
    public static Color color { get; set; }

    public static void DrawLine(Vector3 from, Vector3 to)
    {
    }

    public static void DrawWireCube(Vector3 center, Vector3 size)
    {
    }

    public static void DrawSphere(Vector3 center, float radius)
    {
    }
}

public struct LayerMask
{
    public int value { get; set; }
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };

    public static int NameToLayer(string layerName) => Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }, layerName ?? "-");
}
