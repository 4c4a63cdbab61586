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

    // The start up to the refused signature check, then what GameFlow.OnStart does for a returning
    // player once the check passes: the menu, waiting.
    protected void StartBehindCheck()
    {
        SaveDataManager.IsFirstGame = 1;
        Scene.Build();
        RunUntil(() => UIManager.Instance.IsShowing("UI_LoadingStart") && UnityEngine.Object.FindObjectOfType<UI_LoadingStart>().TouchStart.activeSelf, 5f, "loading ends");
        EasyTouch.FireTouchDown();
        RunUntil(() => Logged("!!! Illegal Signature !!!"), 2f, "signature check");
        SaveDataManager.FirstEnterGame = 1;
        SaveDataManager.setRoleLevel(1, 1);
        SaveDataManager.Guide_TouchFinish = -1;
        UIManager.Instance.ShowUI("UI_Menu");
        TaskAssetManager.Instance.TakeMainTask();
        TaskAssetManager.Instance.TakeDailyTask();
        GameFlow.Instance.SetState(StateID.G_WaitState);
    }

    // Start pressed on the menu, until the player runs in the endless mode.
    protected void StartRun()
    {
        StartBehindCheck();
        UnityEngine.Random.seed = 7;
        Assert.True(EngineHost.Click("UI_Menu_Start"));
        RunUntil(() => GameFlow.Instance.CurrentState == StateID.G_Endless && Player != null && Player.CurrentState == (long)PlayerStateMachine.State.Run, 3f, "the run starts");
    }

    protected PlayerBehaviour Player
    {
        get { return GameFlow.Instance.LocalPlayerObj ? GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>() : null; }
    }

    protected G_EndlessMode Endless
    {
        get { return (G_EndlessMode)GameFlow.Instance.GetState(StateID.G_Endless); }
    }

    // An item put in the player's way, as the game makes one.
    protected ScenceInteractItem Place(GameCommon.InteractItemType type, float ahead, float up = 0.5f)
    {
        return ScenceInteractObjectManager.Instance.CreatItem(type, Player.transform.position + new Vector3(0, up, ahead));
    }

    protected bool Logged(string text)
    {
        return Log.Exists(line => line.Contains(text));
    }
}
