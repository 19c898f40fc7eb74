/*
 * Drives level 3 of world 1 through the Play harness and checks what each prop does once it is
 * clicked. Every test opens the level through PropLevel and then reaches a prop. Some tests set
 * that prop's propID by hand so that one prop can stand in for each kind. Timer props extend the
 * level's time. Double score doubles what is shown. Bomb removes one pair, and bigBang removes
 * every cube of a single colour.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>World 1's third level holds two props, both timers, and its prop tips come first.</summary>
public class PropTests
{
    /// <summary>
    /// Both calls run before any test code: the level is chosen first, then the prop tips dialog is
    /// confirmed so the level can be played.
    /// </summary>
    static Play PropLevel() => new Play("call UIControl.UI_CheckLevel 3", "call PropTips.Tips_Sure");

    [Fact]
    public void TimerPropAddsTimeAndIsUsedUp()
    {
        using var play = PropLevel();
        GameObject prop = play.Reach("Prop");
        PauseUI pause = play.Live<PauseUI>();
        float before = pause.levelMaxTime;
        play.Click(prop);
        // The expected time adds two seconds and takes off twice the frame time, checked to three
        // decimals.
        Assert.Equal(before + 2 - 2 * Time.deltaTime, pause.levelMaxTime, 3);
        // One prop is left, so the clicked one was used up and also left the cubes list.
        Assert.Single(Commands.All<Prop>());
        Assert.DoesNotContain(prop, play.Live<CreatCube>().cubes);
    }

    [Fact]
    public void DoubleScorePropDoublesTheShownScore()
    {
        using var play = PropLevel();
        play.Clear(pairs: 1);
        GameObject prop = play.Reach("Prop");
        prop.GetComponent<Prop>().propID = PropID.doubleScore;
        play.Click(prop);
        // One cleared pair gives 20, and the prop doubles it to 40.
        Assert.Equal(40, play.Live<ScoreManager>().score);
        Assert.Contains("text Score: 分数:四十", play.Show());
    }

    [Fact]
    public void BombClearsOnePairAndBigBangEveryCubeOfOneColour()
    {
        using var play = PropLevel();
        CreatCube creat = play.Live<CreatCube>();
        GameObject bomb = play.Reach("Prop");
        bomb.GetComponent<Prop>().propID = PropID.bomb;
        Color first = Play.ColorOf(creat.cubes.First(c => c.tag == "Cube"));
        int firstCount = creat.cubes.Count(c => c.tag == "Cube" && Play.ColorOf(c) == first);
        play.Click(bomb);
        play.Run("frames 2");
        // The bomb has removed two cubes of the first colour, and 22 base cubes remain.
        Assert.Equal(22, creat.baseCubeSum);
        Assert.Equal(firstCount - 2, creat.cubes.Count(c => c != null && c.tag == "Cube" && Play.ColorOf(c) == first));

        GameObject bigBang = play.Reach("Prop");
        bigBang.GetComponent<Prop>().propID = PropID.bigBang;
        var before = creat.cubes.Where(c => c != null && c.tag == "Cube").GroupBy(Play.ColorOf).ToDictionary(g => g.Key, g => g.Count());
        play.Click(bigBang);
        var after = creat.cubes.Where(c => c != null && c.tag == "Cube").GroupBy(Play.ColorOf).ToDictionary(g => g.Key, g => g.Count());
        // Single fails unless exactly one colour vanished; every other colour must keep its count.
        Color gone = before.Keys.Single(color => !after.ContainsKey(color));
        Assert.All(after, kept => Assert.Equal(before[kept.Key], kept.Value));
        Assert.Equal(22 - before[gone], creat.baseCubeSum);
    }
}
