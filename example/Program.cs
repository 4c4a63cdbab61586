// The host's part (what Unity's player and scene would do): builds the scene, runs the engine
// stand-in's frame loop in real time and reads typed commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// Each frame advances the engine by a fixed 1/30 s, and wait turns seconds into frames with
    /// it: "wait 1" runs RoundToInt(30) = 30 frames.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    // The objects the game's scene holds; Awake runs for all of them here, Start on the first frame.
    public static void Build()
    {
        new GameObject("UI Root").AddComponent<UIManager>();
        new GameObject("2DUICamera").AddComponent<Camera>();
        new GameObject("_MainLight").AddComponent<Light>();

        GameObject camera = new GameObject("Main Camera");
        // The tag marks this as the main camera, separate from the 2D UI camera created above.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<Skybox>();
        camera.AddComponent<FollowCamera_Normal>();

        GameObject flow = new GameObject("GameFlow");
        flow.AddComponent<GameFlow>();
        flow.AddComponent<AudioController>().enabled = false;
        flow.AddComponent<ScenceInteractObjectManager>().enabled = false;
    }

    // Runs one typed command; false when the program should end.
    public static bool Command(string line, Action<float> wait)
    {
        // Splits at most once, so an argument keeps its inner spaces: "click Play Button" gives
        // "click" and "Play Button".
        string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // A blank line has no parts and is ignored, so the program keeps running.
        if (parts.Length == 0)
        {
            return true;
        }
        string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        switch (parts[0])
        {
            // If the argument does not parse as an invariant-culture number (dot as the decimal
            // mark), this case does not match and the usage text prints.
            case "wait" when float.TryParse(arg, System.Globalization.CultureInfo.InvariantCulture, out float seconds):
                wait(seconds);
                break;
            case "touch":
                EasyTouch.FireTouchDown();
                break;
            // Key names are matched case-insensitively, so "key space" parses to KeyCode.Space.
            case "key" when Enum.TryParse(arg, true, out KeyCode key):
                EngineHost.PressKey(key);
                break;
            case "click":
                if (!EngineHost.Click(arg))
                {
                    Console.WriteLine("no active object named " + arg);
                }
                break;
            // Returning false makes Main leave its loop.
            case "quit":
                return false;
            default:
                Console.WriteLine("commands: wait <seconds>, touch, key <KeyCode>, click <object name>, quit");
                break;
        }
        return true;
    }
}

public static class Program
{
    public static void Main()
    {
        // Lines typed on the reader thread reach the main thread through this queue, so frames
        // keep running while input blocks.
        BlockingCollection<string> input = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                input.Add(line);
            }
            // At end of input the queue is closed; once it is drained, IsCompleted lets Main stop.
            input.CompleteAdding();
        });
        // A background thread does not keep the process alive while it sits in ReadLine after Main
        // returns.
        reader.IsBackground = true;
        reader.Start();

        EngineHost.Reset();
        Scene.Build();

        Stopwatch clock = Stopwatch.StartNew();
        // nextFrame is the clock time, in seconds, at which the next frame may run.
        double nextFrame = 0;
        Action frame = () =>
        {
            double sleep = nextFrame - clock.Elapsed.TotalSeconds;
            if (sleep > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(sleep));
            }
            // Each frame moves nextFrame one frame ahead, but never to more than one frame behind
            // the clock, so a stall causes no burst of catch-up frames. For example, nextFrame 1.0
            // at clock 2.0 becomes max(1.0, 1.967) + 0.033 = 2.0.
            nextFrame = Math.Max(nextFrame, clock.Elapsed.TotalSeconds - Scene.FrameTime) + Scene.FrameTime;
            EngineHost.Step(Scene.FrameTime);
        };
        Action<float> wait = seconds =>
        {
            // A wait of 0.5 s runs 15 frames. It stops early if the game asks to quit, and a value
            // under half a frame runs none.
            for (int i = 0; i < Mathf.RoundToInt(seconds / Scene.FrameTime) && !EngineHost.QuitRequested; i++)
            {
                frame();
            }
        };

        while (!EngineHost.QuitRequested)
        {
            string line;
            // The check does not block; each pass either runs one queued command or steps one
            // frame.
            if (input.TryTake(out line))
            {
                if (!Scene.Command(line, wait))
                {
                    break;
                }
            }
            else if (input.IsCompleted)
            {
                // Input has ended and every line has been handled.
                break;
            }
            else
            {
                // With no command waiting, the game still advances one frame in real time.
                frame();
            }
        }
    }
}
