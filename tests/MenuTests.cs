/*
 * Checks the start menu through the Play helper. It covers what a first run writes and shows, the
 * music switch, colour modes, and opening levels from the menu and the pause panel. It also checks
 * the background music object across scenes. Restart reloads the game so saved files and prefs can
 * be read back.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static AudioSource Music => GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>();

    [Fact]
    public void FirstRunSetsUpKeysFilesAndButtonsAndShowsTheUpdateLogOnce()
    {
        using var play = new Play();
        string screen = play.Show();
        Assert.Contains("text Version: Version: 1.0", screen);
        Assert.Contains("panel UpdateLog: _open", screen);
        // A first run unlocks only world one's first level, with no stars. It writes the level
        // prefs, copies defaultOption.json into option.data and gives score2.data 15 entries.
        Assert.Contains("button W1_1: on levelOn starOff starOff starOff 1", screen);
        Assert.Contains("button W1_2: off levelLock hidden hidden hidden", screen);
        Assert.Contains("button W2_1: off levelLock hidden hidden hidden", screen);
        Assert.Contains("prefs levlin=1 hlevlin1=1 hlevlin2=0", screen);
        Assert.Equal(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "defaultOption.json")).Trim(), play.File("option.data").Trim());
        Assert.Equal(15, LitJson.JsonMapper.ToObject<LevelDataList>(play.File("score2.data")).scores.Count);

        Assert.Contains("panel ModeSelect: _open", play.Run("call UIControl.AnimationOpen 0", "show"));
        Assert.Contains("panel ModeSelect: _close", play.Run("call UIControl.AnimationClose 0", "show"));
        // After closing panel 4, a restart shows no update log, and UI_Exit sets the host's quit
        // flag.
        play.Run("call UIControl.AnimationClose 4");
        play.Restart();
        Assert.DoesNotContain("panel UpdateLog", play.Show());
        play.Run("call UIControl.UI_Exit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void MusicSwitchPausesAndPlaysTheMusicAndRewritesTheOptionFile()
    {
        using var play = new Play("call UIControl.option_Music");
        // The first call stops the music and the file records isMute as false. A second call plays
        // it again, with isMute true.
        Assert.False(Music.isPlaying);
        Assert.Contains("button Music: on musicOff", play.Show());
        Assert.Contains("\"isMute\" : false", play.File("option.data"));
        Assert.Contains("\"hasMusicEffect\" : false", play.File("option.data"));

        play.Run("call UIControl.option_Music");
        Assert.True(Music.isPlaying);
        Assert.Contains("\"isMute\" : true", play.File("option.data"));
    }

    [Fact]
    public void PickedColourModeIsSavedShownAndUsedForTheCubes()
    {
        using var play = new Play("call OptionControl.SetColorMode 2", "call InsCubeColor.RefreshColor");
        // Every cube renderer under InsCubeColor must use a colour of palette 2. After a restart,
        // AutumnDream is still selected and level two's cubes use the same palette.
        Color[] autumn = play.Live<InsCubeColor>().colors.GetColor(2);
        Assert.All(play.Live<InsCubeColor>().GetComponentsInChildren<Renderer>(), cube => Assert.Contains(cube.material.color, autumn));

        play.Restart();
        string screen = play.Show();
        Assert.Contains("toggle AutumnDream: on", screen);
        Assert.Contains("toggle Default: off", screen);
        play.Run("call UIControl.UI_CheckLevel 2");
        Assert.All(Commands.All<Renderer>().Where(r => r.tag == "Cube"), cube => Assert.Contains(cube.material.color, autumn));
    }

    [Fact]
    public void LevelsOpenFromTheMenuAndFromThePausePanel()
    {
        using var play = new Play("call UIControl.AnimationOpen 3");
        Assert.Contains("panel LevelSelect: _open", play.Show());
        Assert.Contains("text LevelIndex: 关卡二", play.Run("call UIControl.UI_CheckLevel 2", "show"));

        // Opening level select from the pause panel closes the pause panel, and UI_HideLevel false
        // brings it back.
        string screen = play.Run("call PauseUI.UI_Pause true", "call PauseUI.UI_ShowLevel true", "show");
        Assert.Contains("panel Pause: _close", screen);
        Assert.Contains("panel LevelSelect: _open", screen);
        Assert.Contains("button W1_2: off levelLock", screen);
        Assert.Contains("panel Pause: _open", play.Run("call PauseUI.UI_HideLevel false", "show"));

        // The pause panel loads the World2 scene for world two and the Main scene for world one.
        Assert.Contains("scene World2", play.Run("call PauseUI.UI_CheckLevel_World2 1", "show"));
        Assert.Contains("scene Main", play.Run("call PauseUI.UI_CheckLevel 1", "show"));
    }

    [Fact]
    public void BackgroundIsPickedAndOneMusicLivesOnAcrossScenes()
    {
        using var play = new Play();
        Assert.Contains(play.Live<SpriteRenderer>().sprite.name, new[] { "bg1", "bg2" });
        GameObject bgm = GameObject.FindGameObjectWithTag("BGM");
        play.Run("call UIControl.UI_ZenMode");
        // The same BGM object survives the move to zen mode. Back in the start scene, exactly one
        // BGM source remains, and it is still the original.
        Assert.Same(bgm, GameObject.FindGameObjectWithTag("BGM"));
        play.Run("call PauseUI.test_Return");
        Assert.Single(Commands.All<AudioSource>(), source => source.tag == "BGM");
        Assert.True(bgm);
    }
}
