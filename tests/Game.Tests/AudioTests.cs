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
    public void SoundsGoToTheirSourcesWithTheRoleClip()
    {
        StartRun();
        AudioSource ui = GameObject.Find("2DUICamera").GetComponent<AudioSource>();
        AudioSource background = GameObject.Find("GameFlow").GetComponent<AudioSource>();
        AudioSource player = Audio.PlayerAS;
        Assert.Same(Player.gameObject, player.gameObject);
        Assert.Contains("sfx_soundid_run", player.PlayedClips);

        Audio.Play(SoundID.UI_Click);
        Audio.Play(SoundID.Background, true);
        Audio.Play(SoundID.Background, true);
        Audio.Play(SoundID.Voice, 2);
        Assert.Equal(new[] { "sfx_ui_click" }, ui.PlayedClips);
        Assert.Equal(new[] { "bgm_menu" }, background.PlayedClips);
        Assert.True(background.isPlaying && background.loop);
        Assert.Contains("voice_2", player.PlayedClips);
        Assert.True(Audio.AudioIsPlay());

        Place(InteractItemType.Coin_Gold, 3f);
        Run(1f);
        Assert.Contains("sfx_coin_gold", player.PlayedClips);

        Audio.Stop(true);
        Assert.False(Audio.AudioIsPlay());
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
        Audio.Play(SoundID.Background, true);
        Assert.Equal(played, Audio.PlayerAS.PlayedClips.Count);
        Assert.Empty(Audio.BackgroundAS.PlayedClips);
    }

    [Fact]
    public void PoolHandsOutASourceAndTakesItBack()
    {
        StartRun();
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
        Assert.Null(Audio.PlayerAS);
        EngineHost.Click("UI_Menu_Fit");
        EngineHost.Click("UI_SelRole_Return");
        Run(0.1f);
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
