/*
 * Drives the boss stage and the first-run guide through the shared GameTest stepping helpers and
 * checks the game's own state along the way. EnterBoss starts an endless run, makes it invincible,
 * switches GameFlow to the boss state, and checks that the player was moved far up and the boss
 * scene assets were cached. AssertBackInTheRun checks the reverse once the stage has ended. Each
 * boss test ends the stage a different way: by its timer, by a missile component added directly,
 * or by the Transform button of role 101.
 */
using GameCommon;
using UnityEngine;
using Xunit;

public class BossAndGuideTests : GameTest
{
    /// <summary>
    /// Returns the position from before the switch so AssertBackInTheRun can check the player lands
    /// near where they left the run. Invincibility is set so nothing during the first two seconds
    /// kills the player.
    /// </summary>
    private Vector3 EnterBoss()
    {
        StartRun();
        Endless.invincible = true;
        Run(2f);
        Vector3 at = Player.transform.position;
        GameFlow.Instance.SetState(StateID.G_BossState);
        Run(1f);
        Assert.Equal(StateID.G_BossState, GameFlow.Instance.CurrentState);
        Assert.True(Player.transform.position.y > 2900f);
        Assert.Equal(9, Player.FightingBoss.gameObject.layer);
        Assert.False(UIManager.Instance.IsShowing("UI_SplashScreen"));
        Assert.NotEqual(0, SceneAssetManager.Instance.GetCacheCount(SceneData.SceneType.Boss));
        return at;
    }

    private void AssertBackInTheRun(Vector3 at)
    {
        // The boss objects and the boss scene cache must be gone, and the player must be back near
        // the ground, between 1 unit behind and 10 ahead of the saved z. One second later the
        // player must have moved more than 5 units forward.
        Run(0.5f);
        Assert.Empty(Object.FindObjectsOfType<BossBehaviour>());
        Assert.Equal(0, SceneAssetManager.Instance.GetCacheCount(SceneData.SceneType.Boss));
        Assert.True(Player.transform.position.y < 10f);
        Assert.InRange(Player.transform.position.z, at.z - 1f, at.z + 10f);
        float z = Player.transform.position.z;
        Run(1f);
        Assert.Equal(StateID.G_Endless, GameFlow.Instance.CurrentState);
        Assert.True(Player.transform.position.z > z + 5f);
    }

    [Fact]
    public void BossStageEndsByItsTimer()
    {
        Vector3 at = EnterBoss();
        // After 12 seconds the stage must still be running, and the timer is then expected to end
        // it within 3 more seconds.
        Run(12f);
        Assert.Equal(StateID.G_BossState, GameFlow.Instance.CurrentState);
        RunUntil(() => GameFlow.Instance.CurrentState == StateID.G_Endless, 3f, "the timer ends the stage");
        AssertBackInTheRun(at);
    }

    [Fact]
    public void MissileSkillKillsTheBossAndEndsTheStage()
    {
        Vector3 at = EnterBoss();
        Player.gameObject.AddComponent<TransformMissileControl>();
        RunUntil(() => GameFlow.Instance.CurrentState == StateID.G_Endless, 6f, "the boss dies");
        AssertBackInTheRun(at);
    }

    [Fact]
    public void SkillCooldownGoesOnAfterTheBossStage()
    {
        // Role 101 is set to level 1 and selected, so the Transform click below fires its missile
        // skill.
        SaveDataManager.setRoleLevel(101, 1);
        SaveDataManager.CurrentRoleID = 101;
        EnterBoss();
        EngineHost.Click("Transform");
        RunUntil(() => GameFlow.Instance.CurrentState == StateID.G_Endless, 6f, "the missile skill kills the boss");
        UI_Main hud = Object.FindObjectOfType<UI_Main>();
        Assert.True(hud._transformLabel.gameObject.activeSelf);
        // The label holds the seconds left. Two seconds of frames after the stage must lower it by
        // exactly 2, so the countdown was neither frozen nor reset by the boss stage.
        int left = int.Parse(hud._transformLabel.text);
        Run(2f);
        Assert.Equal(left - 2, int.Parse(hud._transformLabel.text));
    }

    [Fact]
    public void GuidedRunPassesSectionZeroAndEndsTheGuide()
    {
        // Two magnet items, with the touch step finished and guide progress at 1. The guide is
        // expected to use one magnet, clear the progress and mark the key-move step done.
        SaveDataManager.MagentProoCount = 2;
        StartBehindCheck();
        SaveDataManager.Guide_TouchFinish = 1;
        SaveDataManager.GuideProgress = 1;
        EngineHost.Click("UI_Menu_Start");
        RunUntil(() => GameFlow.Instance.CurrentState == StateID.G_GuideState, 3f, "the guide takes over");
        Assert.False(UIManager.Instance.IsShowing("UI_Main"));
        // The guide builds its fixed section at z 0 rather than streaming sections from the
        // player's position.
        Assert.Contains(Object.FindObjectsOfType<SceneRoot>(), r => r.ResName == "scene_xihuadu_00" && r.transform.position.z == 0f);

        RunUntil(() => GameFlow.Instance.CurrentState == StateID.G_Endless, 20f, "the guide ends");
        Assert.Equal(0, SaveDataManager.GuideProgress);
        Assert.Equal(1, SaveDataManager.MagentProoCount);
        Assert.True(GameFlow.Instance.OneTurnData.meters > 0);
        Assert.Equal(1, SaveDataManager.KeyMoveFinish);
        Assert.True(UIManager.Instance.IsShowing("UI_Main"));
        float z = Player.transform.position.z;
        Run(1f);
        Assert.True(Player.transform.position.z > z + 5f);
    }
}
