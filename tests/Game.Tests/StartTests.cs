/*
 * Tests of the game's start-up scene. Each test builds the scene, advances game time with Run or
 * RunUntil, and fires touches or key presses. It then asserts which UI screens are showing, what
 * was logged and the engine's state. Tests that change static settings such as SoundEnable or
 * OperatorId restore them in a finally block, so later tests see the defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FreshStartPlaysCartoonLoadsTablesAndStopsAtTheSignatureCheck()
    {
        List<float> progress = new List<float>();
        Scene.Build();
        // Registered before the first Run, so every UIProgress report is collected in order.
        UIManager.RegisterUIEventHander(UIEventType.UIProgress, (type, value) => progress.Add((float)value));
        Run(0.5f);
        Assert.True(UIManager.Instance.IsShowing("UI_Cartoon"));

        EasyTouch.FireTouchDown();
        Run(0.5f);
        Assert.False(UIManager.Instance.IsShowing("UI_Cartoon"));
        // Dismissing the cartoon sets IsFirstGame to 1; the other tests set it directly so the
        // scene starts past the cartoon.
        Assert.Equal(1, SaveDataManager.IsFirstGame);

        RunUntil(() => progress.Count == 5, 5f, "loading reports its progress");
        // The exact list fails on an extra, missing or reordered progress step.
        Assert.Equal(new[] { 0.3f, 0.5f, 0.7f, 0.9f, 1.0f }, progress);
        UI_LoadingStart loading = Object.FindObjectOfType<UI_LoadingStart>();
        Assert.Equal(1.0f, loading.LoadingBar.value);
        // At full progress the bar hides and the touch-to-start object appears.
        Assert.True(loading.TouchStart.activeSelf);
        Assert.False(loading.LoadingBar.gameObject.activeSelf);
        Assert.True(AudioController.Instance.enabled);
        Assert.NotEmpty(GameCommon.DataFileManager.Instance.GetData<GameCommon.SceneData>("SceneList"));

        EasyTouch.FireTouchDown();
        Run(0.5f);
        Assert.False(UIManager.Instance.IsShowing("UI_LoadingStart"));
        Assert.True(Logged("JavaCommunication.InitSDK"));
        // The start touch reaches SDK init, then the signature check stops the flow before the
        // menu.
        Assert.True(Logged("!!! Illegal Signature !!!"));
        Assert.False(UIManager.Instance.IsShowing("UI_Menu"));
        // A zero error count shows that the signature stop is an expected branch.
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void TouchBeforeLoadingEndsKeepsTheLoadingScreen()
    {
        SaveDataManager.IsFirstGame = 1;
        Scene.Build();
        RunUntil(() => UIManager.Instance.IsShowing("UI_LoadingStart"), 3f, "loading screen shows");
        EasyTouch.FireTouchDown();
        // A single frame is enough to catch a touch that acts at once; the screen must stay
        // because loading is unfinished.
        Run(Scene.FrameTime);
        Assert.True(UIManager.Instance.IsShowing("UI_LoadingStart"));
        Assert.False(Logged("!!! Illegal Signature !!!"));
    }

    [Fact]
    public void SecondStartSkipsTheCartoonAndSoundOffSilencesTheLoadingScreen()
    {
        SaveDataManager.IsFirstGame = 1;
        JavaCommunication.SoundEnable = 0;
        try
        {
            Scene.Build();
            Run(2f);
            Assert.False(UIManager.Instance.IsShowing("UI_Cartoon"));
            Assert.True(UIManager.Instance.IsShowing("UI_LoadingStart"));
            // With SoundEnable at 0, the loading screen's AudioListener is disabled.
            Assert.False(Object.FindObjectOfType<UI_LoadingStart>().GetComponent<AudioListener>().enabled);
        }
        finally
        {
            JavaCommunication.SoundEnable = 1;
        }
    }

    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        SaveDataManager.IsFirstGame = 1;
        Scene.Build();
        Run(0.5f);
        EngineHost.PressKey(KeyCode.Escape);
        Run(0.2f);
        Assert.True(UIManager.Instance.IsShowing("UI_TipFrame"));
        Assert.Equal("是否退出游戏?", GameObject.Find("UI_TipFrame").GetComponent<UI_TipFrame>().contentLabel.text);

        EngineHost.Click("UI_TipFrame_Cancel");
        Run(0.2f);
        Assert.False(UIManager.Instance.IsShowing("UI_TipFrame"));
        // Cancel only closes the dialog; the second Escape followed by OK requests the quit.
        Assert.False(EngineHost.QuitRequested);

        EngineHost.PressKey(KeyCode.Escape);
        Run(0.2f);
        EngineHost.Click("UI_TipFrame_OK");
        Run(0.1f);
        Assert.True(EngineHost.QuitRequested);
        Assert.True(Logged("TalkingDataGA.OnEnd"));
    }

    [Fact]
    public void EscapeGoesThroughTheOperatorDialogForOperatorFour()
    {
        SaveDataManager.IsFirstGame = 1;
        JavaCommunication.OperatorId = 4;
        try
        {
            Scene.Build();
            Run(0.5f);
            EngineHost.PressKey(KeyCode.Escape);
            Run(0.2f);
            // With OperatorId 4, Escape quits without showing UI_TipFrame.
            Assert.False(UIManager.Instance.IsShowing("UI_TipFrame"));
            Assert.True(EngineHost.QuitRequested);
        }
        finally
        {
            JavaCommunication.OperatorId = 0;
        }
    }
}
