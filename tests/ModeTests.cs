/*
 * Plays the freedom, challenge and zen modes and the test scene through the Play helper. It checks
 * panels, timers, scores, stored bests and the block's turns.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ModeTests
{
    [Fact]
    public void FreedomModeBuildsTheChosenSizeUntimedAndKeepsItsBestTime()
    {
        using var play = new Play("call UIControl.UI_FreedomMode");
        Assert.Contains("panel Select: _open", play.Show());
        Assert.DoesNotContain(Commands.All<Renderer>(), r => r.tag == "Cube");
        // Difficulty 1 with saving on builds 26 untimed cubes. After clearing, the best time under
        // free1mint lies between 1 and 60 and appears in both texts through GetChineseFloatNumber.
        string screen = play.Run("call FreedomModeControl.Toggle_Diffcutlty 1", "call FreedomModeControl.Toggle_Save true", "call FreedomModeControl.Button_Sure", "show");
        Assert.Contains("panel Select: _close", screen);
        Assert.DoesNotContain("slider Timer", screen);
        Assert.Equal(26, play.Live<CreatCube>().cubes.Count);

        play.Clear();
        screen = play.Run("frames 2", "show");
        Assert.Contains("text Title: SUCCESS!", screen);
        float best = PlayerPrefs.GetFloat("free1mint");
        Assert.InRange(best, 1, 60);
        Assert.Contains("text FreedomTime: 时间: " + play.Live<ScoreManager>().GetChineseFloatNumber(best) + " 秒", screen);
        Assert.Contains("text HighScore: 记录: " + play.Live<ScoreManager>().GetChineseFloatNumber(best), screen);
    }

    [Fact]
    public void ChallengeRoundsCarryTheTotalNextAddsTimeAndReplayStartsOver()
    {
        using var play = new Play("call UIControl.UI_ChallengeMode");
        Assert.Contains("panel ChallengeIntro: _open", play.Show());
        Assert.True(play.Live<PauseUI>().GetIsPause());
        // The intro keeps the game paused until it is dismissed. One pair scores 20, and Next
        // keeps that total and stores 20 as hchanscore.
        play.Run("call ChanllengeMode.Toggle_DontPop", "call ChanllengeMode.UI_Challenge_Sure");
        play.Clear(pairs: 1);
        Assert.Contains("text ChallengeScore: 分数：二十", play.Run("frames 2", "show"));

        string screen = play.Run("call ChanllengeMode.UI_Chanllenge_Next", "show");
        Assert.DoesNotContain("panel ChallengeIntro", screen);
        Assert.False(play.Live<PauseUI>().GetIsPause());
        Assert.Contains("text ChallengeScore: 分数：二十", screen);
        Assert.Contains("hchanscore=20", screen);
        play.Clear(pairs: 1);
        // A second pair brings the total to 40 before the clock runs down. Replay then zeroes the
        // score, keeps 40 as the best and sets the time to 60.
        play.Run("wait 125");
        screen = play.Run("call ChanllengeMode.UI_Chanllenge_Replay", "show");
        Assert.Contains("text ChallengeScore: 分数：零", screen);
        Assert.Contains("hchanscore=40", screen);
        Assert.Equal(60, play.Live<ChanllengeMode>().GetTime());
        Assert.Contains("scene StartGame", play.Run("call ChanllengeMode.UI_Chanllenge_Return", "show"));
    }

    [Fact]
    public void ZenModeRunsNinetySecondsWithAClimbingScoreAndKeepsTheBest()
    {
        using var play = new Play("call UIControl.UI_ZenMode");
        string screen = play.Show();
        Assert.Contains("panel ZenIntro: _open", screen);
        Assert.Contains("text ZenTime: 九十", screen);
        // DontPop stores donpopzen=1. The score text reaches 20 only after some frames, and after
        // 90 seconds the game pauses with 20 kept as the best.
        play.Run("call ZenMode.UI_Zen_DontPop", "call ZenMode.UI_Zen_Sure");
        Assert.Contains("donpopzen=1", play.Show());
        play.Clear(pairs: 1);
        Assert.DoesNotContain("text ZenScore: 二十", play.Show());
        Assert.Contains("text ZenScore: 二十", play.Run("frames 10", "show"));

        screen = play.Run("wait 90", "show");
        Assert.True(play.Live<PauseUI>().GetIsPause());
        Assert.Contains("text HighScore: 最佳境界：二十", screen);
        Assert.Contains("zenhigh=20", screen);
    }

    [Fact]
    public void ZenModeWithItsIntroSwitchedOffRunsItsClockFromTheStart()
    {
        using var play = new Play("call UIControl.UI_ZenMode", "call ZenMode.UI_Zen_DontPop", "call ZenMode.UI_Zen_Replay");
        // With the intro skipped, the clock runs at once. After 5 seconds the text reads 84 and
        // the bar 0.94, close to 85 / 90 = 0.944.
        string screen = play.Run("wait 5", "show");
        Assert.DoesNotContain("panel ZenIntro", screen);
        Assert.Contains("text ZenTime: 八十四", screen);
        Assert.Contains("image ZenTimeBar: - fill 0.94", screen);
        play.Clear(pairs: 1);
        Assert.Equal(20, play.Live<ScoreManager>().score);
    }

    [Fact]
    public void TestSceneBuildsItsPairedBlockHidesTheCoveredCellAndTurns()
    {
        using var play = new Play("call UIControl.Test");
        GameObject block = GameObject.Find("CubeFour");
        // Each colour appears an even number of times among the 60 cubes, so every cube has a
        // partner. Core cannot be found.
        Assert.Equal(60, Commands.All<Renderer>().Count(r => r.tag == "Cube"));
        Assert.All(Commands.All<Renderer>().Where(r => r.tag == "Cube").GroupBy(r => r.material.color), colour => Assert.Equal(0, colour.Count() % 2));
        Assert.Null(GameObject.Find("Core"));
        Assert.NotNull(GameObject.Find("CubeFour"));

        Quaternion turner = GameObject.Find("VBug").transform.rotation;
        // After a left arrow and 30 frames, the block stands at 90 degrees and VBug has turned
        // too. The camera centres the block at screen point (400, 300) from x of -8.
        play.Run("key LeftArrow", "frames 30");
        Assert.Equal(90, Quaternion.Angle(Quaternion.identity, block.transform.rotation), 1);
        Assert.NotEqual(0, Quaternion.Angle(turner, GameObject.Find("VBug").transform.rotation));
        Vector3 centre = Camera.main.WorldToScreenPoint(block.transform.position);
        Assert.Equal((400, 300), ((int)centre.x, (int)centre.y));
        Assert.Equal(-8, Camera.main.transform.position.x, 1);
        // Each turn ends where it was animated to: about the world's axes, from where the block stands.
        play.Run("key UpArrow", "frames 30", "key RightArrow", "frames 30", "key UpArrow", "frames 30", "key RightArrow", "frames 30");
        // Each later turn multiplies on the left, so the expected pose reads from the last key
        // back to the first, ending with the opening 90-degree yaw.
        Quaternion up = Quaternion.Euler(-90, 0, 0), right = Quaternion.Euler(0, -90, 0);
        Assert.Equal(0, Quaternion.Angle(right * up * right * up * Quaternion.Euler(0, 90, 0), block.transform.rotation), 1);

        Transform shaken = GameObject.Find("Test").transform;
        Vector3 before = shaken.position;
        // One frame moves Test by 20 units. After its z is set to 5 and 21 seconds pass, it comes
        // to rest at (0, 0, 5).
        play.Run("frames 1");
        Assert.Equal(20, Vector3.Distance(before, shaken.position), 1);
        shaken.position = new Vector3(shaken.position.x, shaken.position.y, 5);
        play.Run("wait 21");
        Assert.Equal(0, Vector3.Distance(new Vector3(0, 0, 5), shaken.position), 2);
    }
}
