/*
 * xUnit tests of the AudioController singleton: each test starts a game through the GameTest
 * helpers, then checks the clips recorded on the player's AudioSource, the mute state when sound
 * is off, the size of the AudioSource pool, and that menu clicks made before any player exists log
 * no errors.
 */
using GameCommon;
using UnityEngine;
using Xunit;

public class AudioTests : GameTest
{
    private AudioController Audio
    {
        get { return AudioController.Instance; }
    }

    [Fact]
    public void GameSoundsGoToThePlayerSourceWithTheRoleClip()
    {
        StartRun();
        AudioSource player = Audio.PlayerAS;
        Assert.Same(Player.gameObject, player.gameObject);
        Assert.Contains("sfx_soundid_run", player.PlayedClips);

        EngineHost.Click("Transform");
        Assert.Contains("voice_1", player.PlayedClips);

        Place(InteractItemType.Coin_Gold, 3f);
        Run(1f);
        Assert.Contains("sfx_coin_gold", player.PlayedClips);
    }

    [Fact]
    public void SoundOffPlaysNothing()
    {
        StartRun();
        Audio.SoundOff = true;
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Audio.audio.mute);
        int played = Audio.PlayerAS.PlayedClips.Count;
        Audio.Play(SoundID.Coin_Gold);
        Assert.Equal(played, Audio.PlayerAS.PlayedClips.Count);
    }

    [Fact]
    public void PoolHandsOutASourceAndTakesItBack()
    {
        StartRun();
        // The pool starts with six sources; GetAudioSource takes one out and activates it, and
        // after 0.3 seconds of running it has been deactivated and returned.
        Assert.Equal(6, Audio.ASPools.Count);
        AudioSource source = Audio.GetAudioSource();
        Assert.True(source.gameObject.activeSelf);
        Assert.Equal(5, Audio.ASPools.Count);
        Run(0.3f);
        Assert.False(source.gameObject.activeSelf);
        Assert.Equal(6, Audio.ASPools.Count);
    }

    [Fact]
    public void MenuClickWithoutAPlayerDoesNotThrow()
    {
        StartBehindCheck();
        Audio.Play(SoundID.Btn);
        // No run has started, so there is no player source yet, and the Btn sound must still play
        // without throwing.
        Assert.Null(Audio.PlayerAS);
        EngineHost.Click("UI_Menu_Fit");
        EngineHost.Click("UI_SelRole_Return");
        Run(0.1f);
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
