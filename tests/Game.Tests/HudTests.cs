/*
 * Checks the in-run HUD: the score label, the protection and transform buttons, pause, milestone
 * tips and the task-progress popup. Each test starts a run first. It then drives the HUD through
 * UIManager event notifications or button clicks and reads the labels back from the UI_Main found
 * in the scene.
 */
using GameCommon;
using UnityEngine;
using Xunit;

public class HudTests : GameTest
{
    private UI_Main Hud
    {
        get { return Object.FindObjectOfType<UI_Main>(); }
    }

    [Fact]
    public void ScoreNeverGoesDown()
    {
        StartRun();
        // A lower score sent after a higher one is ignored, so the label keeps 5000.
        UIManager.UIEventNotify(UIEventType.ShowPoints, 5000);
        UIManager.UIEventNotify(UIEventType.ShowPoints, 20);
        Run(1f);
        Assert.Equal("5000", Hud._pointsLabel.text);
    }

    [Fact]
    public void ProtectionSpendsOneShieldThatSurvivesALethalTrap()
    {
        // Starts with two protection items. One click spends one, which the label shows, and adds
        // a Shield-type ShieldControl that makes the run invincible through a lethal saw.
        SaveDataManager.ProtectionProCount = 2;
        StartRun();
        Assert.Equal("2", Hud._ProtectCount.text);
        GameObject player = GameFlow.Instance.LocalPlayerObj;
        EngineHost.Click("Protection");
        Run(0.1f);
        Assert.Equal(1, SaveDataManager.ProtectionProCount);
        Assert.Equal("1", Hud._ProtectCount.text);
        Assert.Equal(InteractItemType.Shield, player.GetComponent<ShieldControl>().ControlType);
        Assert.True(Endless.invincible);

        Place(InteractItemType.Trap_Reel_Saw, 3f);
        Run(1.5f);
        Assert.Same(player, GameFlow.Instance.LocalPlayerObj);
        Assert.Equal(0, SaveDataManager.RelayRoleID);
    }

    [Fact]
    public void TransformStartsACooldownThatRefusesTapsUntilTheRoleIntervalEnds()
    {
        StartRun();
        float interval = SaveDataManager.GetRoleIDInterval(1);
        EngineHost.Click("Transform");
        Run(3f);
        Assert.NotNull(Player.GetComponent<HenshinControl>());
        Assert.True(Endless.invincible);
        Assert.True(Hud._transformLabel.gameObject.activeSelf);

        RunUntil(() => Player.GetComponent<HenshinControl>() == null, 20f, "the transform ends");
        // Invincibility is forced so nothing ends the run during the long wait. A tap right after
        // the transform ends must be refused.
        Endless.invincible = true;
        EngineHost.Click("Transform");
        Run(0.5f);
        Assert.Null(Player.GetComponent<HenshinControl>());

        // After interval minus 15 further seconds the countdown label must be hidden and the ready
        // effect showing, and a tap then transforms again.
        Run(interval - 15f);
        Assert.False(Hud._transformLabel.gameObject.activeSelf);
        Assert.True(Hud._transformEffect.gameObject.activeSelf);
        EngineHost.Click("Transform");
        Run(0.5f);
        Assert.NotNull(Player.GetComponent<HenshinControl>());
    }

    [Fact]
    public void PauseStopsTimeUntilResumedThenTheSkillCooldownCountsOncePerSecond()
    {
        StartRun();
        EngineHost.Click("PauseButton");
        Run(0.2f);
        Assert.True(UIManager.Instance.IsShowing("UI_PauseMenu"));
        // Pausing sets the time scale to 0, and resuming restores it to 1.
        Assert.Equal(0f, Time.timeScale);
        EngineHost.Click("UI_PauseMenu_Resume");
        Run(0.2f);
        Assert.False(UIManager.Instance.IsShowing("UI_PauseMenu"));
        Assert.Equal(1f, Time.timeScale);

        EngineHost.Click("Transform");
        Run(2.5f);
        // 2.5 seconds after the tap, the label shows the interval minus 2. After the notification
        // it ticks at once and again one second later, so 1.5 seconds on it shows the interval
        // minus 4.
        Assert.Equal((SaveDataManager.GetRoleIDInterval(1) - 2).ToString(), Hud._transformLabel.text);
        // Resumed again while the tick runs: it ticks at once, then once a second.
        UIManager.UIEventNotify(UIEventType.StartCDProgress, null);
        Run(1.5f);
        Assert.Equal((SaveDataManager.GetRoleIDInterval(1) - 4).ToString(), Hud._transformLabel.text);
    }

    [Fact]
    public void ProgressMilestonesFollowTheTaskSize()
    {
        StartRun();
        // Whether a value counts as a milestone depends on the task total: 40 of 100 does but 50
        // does not, and 1200 of 2000 does but 1000 does not.
        Assert.True(Hud.IsShowTip(40, 100));
        Assert.False(Hud.IsShowTip(50, 100));
        Assert.True(Hud.IsShowTip(300, 400));
        Assert.False(Hud.IsShowTip(250, 400));
        Assert.True(Hud.IsShowTip(1200, 2000));
        Assert.False(Hud.IsShowTip(1000, 2000));
        Assert.True(Hud.IsShowTip(5000, 5000));
        Assert.False(Hud.IsShowTip(3000, 5000));
    }

    [Fact]
    public void GameTipAndTaskProgressPopUp()
    {
        StartRun();
        // Both coin tasks (main and daily) one coin short of their 20 mark.
        PlayerPrefs.SetInt("TaskProgress_1", 19);
        PlayerPrefs.SetInt("TaskProgress_101", 19);
        // The seeded run reaches the energy item within five seconds, and its tip marks that the
        // gold coin before it was taken.
        RunUntil(() => Hud._gameTip.activeSelf, 5f, "the energy item's tip");
        Assert.Equal("UI_Main_EnergyUp", Hud._gameTip.GetComponent<UISprite>().spriteName);

        // The gold coin before it brought both tasks to 20: one popup, for the first.
        ShowProgress[] popups = Object.FindObjectsOfType<ShowProgress>();
        Assert.Single(popups);
        Assert.Equal("20/20", popups[0].progressLabel.text);
        // The popup must remove itself within two seconds.
        RunUntil(() => Object.FindObjectsOfType<ShowProgress>().Length == 0, 2f, "the popup goes");
    }
}
