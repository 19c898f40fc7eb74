/*
 * Drives whole levels through the Play helper with script commands such as call, click, frames,
 * wait and show. Each test checks the text printed by show and the live components behind it.
 * Every test opens a level from one menu call. The tests then cover the tutorial tips, a world-two
 * level, pairing and scoring, turning the block, prop tips and the pause options.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoardTests
{
    [Fact]
    public void TutorialTipsThenPlayThenNextSavesLevelOneAndOpensLevelTwo()
    {
        using var play = new Play("call UIControl.UI_SelectLevel 1");
        Assert.Contains("text TeachTip: 你好，欢迎来到本游戏", play.Show());
        Assert.False(play.Live<MouseSelete>().enabled);
        // Selection stays off while the tips are up, and ten clicks take the first tip to the last
        // one.
        for (int tip = 1; tip <= 10; tip++) play.Run("click 400 300");
        Assert.Contains("text TeachTip: 玩的开心 O(∩_∩)O", play.Show());
        // One more click and a frame close the tips, show the rotation hint and enable selection.
        // The selection hint follows after about four seconds.
        play.Run("click 400 300", "frames 1");
        Assert.Contains("text TeachTip: 手指滑动屏幕来旋转方块", play.Show());
        Assert.True(play.Live<MouseSelete>().enabled);
        Assert.Contains("text TeachTip: 手指点击来选择方块", play.Run("wait 4.1", "show"));

        play.Clear();
        // The end title shows two frames after clearing. The score and stars read then must match
        // the first entry saved under score1 once UI_Tnext has moved on.
        Assert.Contains("text Title: 过关!", play.Run("frames 2", "show"));
        (int score, int stars) = (play.Live<ScoreManager>().score, play.Live<PauseUI>().passLevel);
        string screen = play.Run("call LevelControl_Teach.UI_Tnext", "show");
        Assert.Contains("text LevelIndex: 关卡二", screen);
        LevelData saved = play.Live<LevelAndStar>().GetLevelData("score1").scores[0];
        Assert.Equal((score, stars), ((int)saved.score, saved.stars));
    }

    [Fact]
    public void WorldTwoLevelShowsItsTipsAndNextAdvancesItsOwnKeys()
    {
        using var play = new Play("call UIControl.UI_CheckLevel_World2 1");
        string screen = play.Show();
        Assert.Contains("text LevelIndex: 关卡一", screen);
        Assert.Contains("text PropSum: /5", screen);
        Assert.Contains("slider Timer: 100.0 of 0..100", screen);
        // Zip pairs each tag with its expected count, so the level must hold 60 cubes, 2 props and
        // 2 walls.
        Assert.Equal(new[] { "Cube", "Prop", "Wall" }.Zip(new[] { 60, 2, 2 }), new[] { "Cube", "Prop", "Wall" }.Select(tag => (tag, play.Live<CreatCube>().cubes.Count(c => c.tag == tag))));

        // The prop tips are dismissed first. One cleared pair then scores 20, which is saved as
        // level one's entry under score2.
        play.Run("call PropTips.Tips_Sure");
        play.Clear(pairs: 1);
        screen = play.Run("call LevelControl.UI_Next 2", "show");
        Assert.Contains("text LevelIndex: 关卡二", screen);
        Assert.Contains("levlin2=2", screen);
        Assert.Contains("hlevlin2=2", screen);
        Assert.Equal(20, play.Live<LevelAndStar>().GetLevelData("score2").scores[0].score);
    }

    [Fact]
    public void SameColouredCubesClearAsAPair()
    {
        using var play = new Play("call UIControl.UI_CheckLevel 2");
        var (first, second) = play.Pair();
        play.Click(first);
        play.Run("frames 1");
        Assert.Equal(Play.ColorOf(first).ToString(), play.Live<MouseSelete>().nowSeleteColor.color.ToString());
        Assert.Equal(1.1f, first.transform.localScale.x, 3);
        play.Click(second);
        // Both cubes compare false because a destroyed Object equals null. Level two's 26 cubes
        // drop to 24, both in the list and in baseCubeSum.
        Assert.False(first || second);
        Assert.Equal(24, play.Live<CreatCube>().cubes.Count);
        Assert.Equal(24, play.Live<CreatCube>().baseCubeSum);
    }

    [Fact]
    public void EachClearScoresTwentyTimesTheComboInChineseWithTheRecord()
    {
        using var play = new Play("call UIControl.UI_CheckLevel 2");
        // The first pair scores 20 at combo 1 and the second scores 40 at combo 2. That makes 60,
        // shown in Chinese numerals and kept as the record.
        play.Clear(pairs: 2);
        string screen = play.Run("frames 1", "show");
        Assert.Contains("text Score: 分数:六十", screen);
        Assert.Contains("text ComboScore: 40", screen);
        Assert.Contains("text Describe: Good", screen);
        Assert.Contains("text HighScore: 记录: 六十", screen);
    }

    [Fact]
    public void ArrowsAndRightDragsTurnTheBlockInFixedSteps()
    {
        using var play = new Play("call UIControl.UI_CheckLevel 2");
        Transform block = play.Live<CreatCube>().transform;
        // A left arrow turns the block 90 degrees, and a 200-pixel right drag over 20 frames turns
        // it back. After UI_FixSpeedChange false, an up arrow turns it only 45 degrees.
        play.Turn("LeftArrow");
        Assert.Equal(90, Quaternion.Angle(Quaternion.identity, block.rotation), 1);
        play.Run("rdrag 300 300 500 300", "frames 20");
        Assert.Equal(0, Quaternion.Angle(Quaternion.identity, block.rotation), 1);
        play.Run("call PauseUI.UI_FixSpeedChange false");
        play.Turn("UpArrow");
        Assert.Equal(45, Quaternion.Angle(Quaternion.identity, block.rotation), 1);
    }

    [Fact]
    public void PropTipsPageThroughTheLevelsPropsWhileTheGameWaits()
    {
        using var play = new Play("call UIControl.UI_CheckLevel 6");
        string screen = play.Show();
        Assert.Contains("text PropName: 点击", screen);
        Assert.Contains("text PropSum: /2", screen);
        // Level six opens paused with its prop tips, so a second of waiting leaves the 130-second
        // timer untouched.
        Assert.True(play.Live<PauseUI>().GetIsPause());
        Assert.Contains("slider Timer: 130.0", play.Run("wait 1", "show"));

        Assert.Contains("text PropName: 炸弹", play.Run("call PropTips.Tips_Next", "show"));
        Assert.Contains("text PropNowNum: 1", play.Run("call PropTips.Tips_Next", "show"));
        Assert.Contains("text PropNowNum: 2", play.Run("call PropTips.Tips_Last", "show"));
        // Confirming the tips re-enables rotation and starts the clock, which then loses one
        // second.
        play.Run("call PropTips.Tips_Sure", "wait 1");
        Assert.True(play.Live<RotateControl>().enabled);
        Assert.Contains("slider Timer: 129.0", play.Show());
    }

    [Fact]
    public void PausedOptionsAreSavedOnResumeAndReadBack()
    {
        using var play = new Play("call UIControl.UI_CheckLevel 2", "call PauseUI.UI_Pause true");
        Assert.Contains("panel Pause: _open", play.Show());
        Assert.False(play.Live<RotateControl>().enabled);
        // Each call flips one option while paused. After resuming, the toggles show FPS on, halo,
        // music and sound effect off, and the 45-degree step.
        play.Run("call PauseUI.UI_ShowFPS", "call PauseUI.UI_ShowHalo", "call PauseUI.UI_Music", "call PauseUI.UI_SoundEffect", "call PauseUI.UI_FixSpeedChange false");
        string screen = play.Run("call PauseUI.UI_Pause false", "show");
        Assert.Contains("panel Pause: _close", screen);
        Assert.Contains("text FPS: FPS 50", screen);
        foreach (string toggle in new[] { "ShowFPS: on", "Halo: off", "Music: off", "SoundEffect: off", "Fixed45: on" }) Assert.Contains("toggle " + toggle, screen);
        // option.data holds each choice after resuming, and the halo object can no longer be found
        // by name.
        foreach (string option in new[] { "showFPS\" : true", "showHalo\" : false", "isMute\" : false", "hasMusicEffect\" : false", "fixedAngle\" : 45" }) Assert.Contains(option, play.File("option.data"));
        Assert.Null(GameObject.Find(play.Live<CreatCube>().halo.name));

        Assert.Contains("toggle Fixed90: on", play.Run("call PauseUI.UI_ResetOption", "show"));
        Assert.Contains("scene Level", play.Run("call PauseUI.test_Replay", "show"));
        Assert.Contains("scene StartGame", play.Run("call PauseUI.test_Return", "show"));
    }
}
