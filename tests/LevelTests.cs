/*
 * Plays level two of world one through the Play helper. One test clears it and moves on to level
 * three; the other lets its 70-second clock run out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void WorldOneLevelIsBuiltFromItsRowAndPassingItSavesAndAdvances()
    {
        using var play = new Play("call UIControl.UI_CheckLevel 2");
        Assert.Contains("text LevelIndex: 关卡二", play.Show());
        Assert.Equal(26, Commands.All<Renderer>().Count(r => r.tag == "Cube"));
        Assert.Contains("slider Timer: 70.0 of 0..70", play.Show());

        play.Clear();
        string screen = play.Run("frames 2", "show");
        Assert.Contains("text Title: 过关!", screen);
        Assert.Contains("panel GameEnd: _open", screen);
        int stars = play.Live<PauseUI>().passLevel;
        Assert.InRange(stars, 1, 3);
        // The star count, from one to three, must equal the number of EndStar images that show the
        // starOn sprite.
        Assert.Equal(stars, Commands.All<UnityEngine.UI.Image>().Count(i => i.name.StartsWith("EndStar") && i.sprite.name == "starOn"));

        int score = play.Live<ScoreManager>().score;
        screen = play.Run("call LevelControl.UI_Next 1", "show");
        Assert.Contains("text LevelIndex: 关卡三", screen);
        Assert.Contains("levlin=3", screen);
        Assert.Contains("hlevlin1=3", screen);
        LevelData saved = play.Live<LevelAndStar>().GetLevelData("score1").scores[1];
        Assert.Equal((score, stars), ((int)saved.score, saved.stars));
    }

    [Fact]
    public void RunningTheClockOutFailsTheLevel()
    {
        using var play = new Play("call UIControl.UI_CheckLevel 2", "wait 68.5");
        // 68.5 of the 70 seconds leave 1.5, so the clock starts with "1.". Two more seconds pass
        // zero, and the level fails with Next off and selection disabled.
        Assert.Contains("text Clock: 1.", play.Show());
        string screen = play.Run("wait 2", "show");
        Assert.Contains("text Title: 失败!", screen);
        Assert.Contains("panel GameEnd: _open", screen);
        Assert.Contains("button Next: off", screen);
        Assert.False(play.Live<MouseSelete>().enabled);
    }
}
