/*
 * Checks the game's rules through the Play harness. These cover Chinese numeral text, how blocks
 * are built from the difficulty tables, combo scoring, star thresholds, records for free and
 * challenge play, level unlocking, saved options, rotation and picking. Most tests start a mode
 * through UI calls, run frames or waits, then read live components or the "show" dump. PlayerPrefs
 * are read from that dump as key=value lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void ChineseNumeralsDropTheLeadingOneZerosAndTrailingZeroAndReadTwoDecimals()
    {
        using var play = new Play();
        ScoreManager score = new GameObject("score").AddComponent<ScoreManager>();
        // The results show that a leading one is dropped before ten, a single zero marks a gap,
        // trailing zeros are dropped, and floats are read with two decimals unless they are whole.
        Assert.Equal("十五", score.GetChineseNumber(15));
        Assert.Equal("三百零五", score.GetChineseNumber(305));
        Assert.Equal("一万", score.GetChineseNumber(10000));
        Assert.Equal("十二点五零", score.GetChineseFloatNumber(12.5f));
        Assert.Equal("九十", score.GetChineseFloatNumber(90f));
    }

    [Fact]
    public void EveryDifficultyRowBuildsItsBlockWithColoursInPairs()
    {
        using var play = new Play();
        var drawn = new HashSet<PropID>();
        foreach (int world in new[] { 1, 2 })
        {
            // Each world's difficulty table is the resource "diff1" or "diff2" and must list 15
            // rows.
            DataList rows = JsonMapper.ToObject<DataList>(Resources.Load("diff" + world).ToString());
            Assert.Equal(15, rows.levelList.Count);
            for (int level = 1; level <= 15; level++)
            {
                // The level to build is set through PlayerPrefs ("levlin" or "levlin2"), and the
                // world's scene is then loaded.
                PlayerPrefs.SetInt(world == 1 ? "levlin" : "levlin2", level);
                Application.LoadLevel(world == 1 ? "Level" : "World2");
                play.Run("frames 2");
                LevelPers row = rows.levelList[level - 1];
                CreatCube creat = play.Live<CreatCube>();
                // The block has side³ cubes, minus one when the side is odd: a side of 3 gives 27
                // − 1 = 26.
                int side = (int)creat.polyhedron, cubes = side * side * side - side % 2;
                // The row's timer text is parsed with the current culture, and the result must
                // equal the max of the Timer slider.
                Assert.Equal(float.Parse(row.timer), Commands.All<UnityEngine.UI.Slider>().Single(s => s.name == "Timer").maxValue);
                Assert.Equal(row.propSum, creat.cubes.Count(c => c.tag == "Prop"));
                foreach (Prop prop in creat.cubes.Where(c => c.tag == "Prop").Select(c => c.GetComponent<Prop>()))
                {
                    // Each prop's id must fall below the row's propRange.
                    Assert.True((int)prop.propID < row.propRange);
                    drawn.Add(prop.propID);
                }
                Assert.Equal(row.wallSum, creat.cubes.Count(c => c.tag == "Wall"));
                var colours = creat.cubes.Where(c => c.tag == "Cube").GroupBy(Play.ColorOf).ToList();
                // What is left after props and walls must be coloured cubes. Each colour must come
                // in an even count and must sit among the first cRange entries of nowColor.
                Assert.Equal(cubes - row.propSum - row.wallSum, colours.Sum(c => c.Count()));
                Assert.All(colours, colour => Assert.True(colour.Count() % 2 == 0 && Array.IndexOf(creat.nowColor, colour.Key) < row.cRange));
            }
        }
        // A row draws from all of its first propRange props, the last one too.
        Assert.Equal(Enum.GetValues<PropID>().Length, drawn.Count);
    }

    [Fact]
    public void ComboGrowsWithinItsWindowUpToFiveAndStartsOverAfterIt()
    {
        using var play = new Play("call UIControl.UI_CheckLevel 2");
        ScoreManager score = play.Live<ScoreManager>();
        play.Clear(pairs: 1);
        // A 10.5 second wait passes the combo window, so the second pair earns 20 again, for 40 in
        // all.
        play.Run("wait 10.5");
        play.Clear(pairs: 1);
        Assert.Equal(40, score.score);
        // A 2 second wait stays inside the window. The next six pairs then earn 40, 60, 80, 100
        // and 120, and the last is capped at 120.
        play.Run("wait 2");
        play.Clear(pairs: 6);
        Assert.Equal(40 + 40 + 60 + 80 + 100 + 120 + 120, score.score);
        // Once the combo runs this high, the Describe text reads Unbelievable.
        Assert.Contains("text Describe: Unbelievable", play.Run("frames 1", "show"));
    }

    [Fact]
    public void StarsFollowTheScoreAgainstTheBlockSize()
    {
        using var play = new Play("call UIControl.UI_CheckLevel 2");
        play.Clear();
        // On level 2 the thresholds are 205 points for two stars and 420 for three; the values one
        // point below each boundary check the edges.
        foreach (var (points, stars) in new[] { (204, 1), (205, 2), (419, 2), (420, 3) })
        {
            play.Live<ScoreManager>().score = points;
            play.Run("frames 1");
            Assert.Equal(stars, play.Live<PauseUI>().passLevel);
        }
    }

    [Fact]
    public void FreedomKeepsALowerScoreAsTheRecordOfItsSizeAndNoneForUnlistedSizes()
    {
        // This starts free mode at difficulty 1.5 with saving switched off.
        using var play = new Play("call UIControl.UI_FreedomMode", "call FreedomModeControl.Toggle_Diffcutlty 1.5", "call FreedomModeControl.Toggle_Save false", "call FreedomModeControl.Button_Sure");
        play.Clear();
        play.Run("frames 2");
        // The score of the run is stored under the record key "free1d5mins".
        Assert.Equal(play.Live<ScoreManager>().score, PlayerPrefs.GetInt("free1d5mins"));

        string records = play.File("PlayerPrefs.txt");
        // The run is replayed at difficulty 0.5. The level still ends in SUCCESS, but
        // PlayerPrefs.txt must be left exactly as it was.
        play.Run("call PauseUI.test_Replay", "call FreedomModeControl.Toggle_Diffcutlty 0.5", "call FreedomModeControl.Button_Sure");
        play.Clear();
        Assert.Contains("text Title: SUCCESS!", play.Run("frames 2", "show"));
        Assert.Equal(records, play.File("PlayerPrefs.txt"));
    }

    [Fact]
    public void ChallengeNextAddsThirtyFortyFiveOrSixtySecondsToWhatIsLeft()
    {
        using var play = new Play("call UIControl.UI_ChallengeMode", "call ChanllengeMode.UI_Challenge_Sure", "wait 5");
        // The timer image holds a fraction of 60 seconds, so fillAmount × 60 is the time left
        // before Next.
        float left = play.Live<ChanllengeMode>().image_timer.fillAmount * 60;
        play.Run("call ChanllengeMode.UI_Chanllenge_Next");
        // The added time is rounded to one decimal and must be one of 30, 45 or 60 seconds.
        Assert.Contains(MathF.Round(play.Live<ChanllengeMode>().GetTime() - left, 1), new[] { 30f, 45f, 60f });
    }

    [Fact]
    public void ClearedChallengeRoundCarriesItsLastPairIntoTheTotalAndTheHighScore()
    {
        using var play = new Play("call UIControl.UI_ChallengeMode", "call ChanllengeMode.UI_Challenge_Sure");
        play.Clear();
        int round = play.Live<ScoreManager>().score;
        // This uses a full-width colon, unlike the ASCII colon in the level Score text.
        string total = "分数：" + play.Live<ScoreManager>().GetChineseNumber(round);
        Assert.Contains("text NowScore: " + total, play.Run("frames 2", "show"));
        string screen = play.Run("call ChanllengeMode.UI_Chanllenge_Next", "show");
        // After Next, the challenge total shows the round's score, last pair included. The
        // hchanscore record matches it too.
        Assert.Contains("text ChallengeScore: " + total, screen);
        Assert.Contains("hchanscore=" + round, screen);
    }

    [Fact]
    public void LastLevelOfWorldOneUnlocksWorldTwoAndTheHighestLevelNeverDrops()
    {
        // Clearing level 14 moves on to 15. Clearing 15 then opens World2 at level one.
        using var play = new Play("call UIControl.UI_CheckLevel 14", "call LevelControl.UI_Next 1");
        string screen = play.Run("call LevelControl.UI_Next 1", "show");
        Assert.Contains("scene World2", screen);
        Assert.Contains("text LevelIndex: 关卡一", screen);
        // levlin stays at 15, world one's highest is 15, and world two unlocks its first level.
        foreach (string key in new[] { "levlin=15", "hlevlin1=15", "hlevlin2=1" }) Assert.Contains(key, screen);
        screen = play.Run("call LevelControl.UI_Next 2", "call PauseUI.UI_CheckLevel 15", "call LevelControl.UI_Next 1", "show");
        Assert.Contains("hlevlin2=2", screen);
        // Replaying level 3 moves the current level to 4, while the highest level of world one
        // stays at 15.
        screen = play.Run("call PauseUI.UI_CheckLevel 3", "call LevelControl.UI_Next 1", "show");
        Assert.Contains("levlin=4", screen);
        Assert.Contains("hlevlin1=15", screen);
        screen = play.Run("call PauseUI.test_Return", "show");
        // The buttons of the level select screen follow the highest levels: W2_2 is unlocked and
        // W2_3 is not.
        Assert.Contains("button W1_15: on", screen);
        Assert.Contains("button W2_2: on", screen);
        Assert.Contains("button W2_3: off", screen);
    }

    [Fact]
    public void SavedOptionsAreReadBackWhenTheNextLevelStartsWhateverTheDecimalSeparator()
    {
        // A clone of the invariant culture is set to use a comma as the decimal separator, so
        // saving and parsing run under comma decimals. The finally block puts back the culture
        // that was set before.
        CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        (comma.NumberFormat.NumberDecimalSeparator, comma.NumberFormat.NumberGroupSeparator) = (",", ".");
        CultureInfo.CurrentCulture = comma;
        try
        {
            // Pausing and then calling UI_FixSpeedChange with false selects the 45 degree fixed
            // turn, and the slider values are saved when the game unpauses.
            using var play = new Play("call UIControl.UI_CheckLevel 4", "call PauseUI.UI_Pause true", "call PauseUI.UI_FixSpeedChange false");
            Assert.Equal(4, play.Live<CreatCube>().polyhedron);
            Assert.Equal("十二点五零", play.Live<ScoreManager>().GetChineseFloatNumber(12.5f));
            play.Live<RotateControl>().freeModeSlider.value = 7.5f;
            play.Live<RotateControl>().fixedModeSlider.value = 20;
            play.Run("call PauseUI.UI_Pause false");
            // After the restart, level 4 must read back the toggle, both slider values and a deg
            // of 45.
            play.Restart();
            string screen = play.Run("call UIControl.UI_CheckLevel 4", "show");
            Assert.Contains("toggle Fixed45: on", screen);
            Assert.Equal((7.5f, 20f), (play.Live<RotateControl>().freeModeSlider.value, play.Live<RotateControl>().fixedModeSlider.value));
            Assert.Equal(45, play.Live<RotateControl>().deg);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void FreeModeTurnsWithTheDragScaledByItsSpeedSlider()
    {
        using var play = new Play("call UIControl.UI_CheckLevel 2", "call PauseUI.UI_ModeChange false");
        // In free mode the fixed 90 toggle stays on but locked.
        Assert.Contains("toggle Fixed90: on locked", play.Show());
        play.Live<RotateControl>().freeModeSlider.value = 2;
        play.Run("rdrag 300 300 400 300");
        // With the speed slider at 2, a 100 pixel right drag turns the block by 20 degrees, within
        // a tolerance of one degree.
        Assert.Equal(20, Quaternion.Angle(Quaternion.identity, play.Live<CreatCube>().transform.rotation), 1);
    }

    [Fact]
    public void CubesInTheBlocksBackHalfCannotBePicked()
    {
        using var play = new Play("call UIControl.UI_CheckLevel 1");
        // The pair that holds the centre of the facing side: once it is gone, the cube behind the hole is too far.
        GameObject[] pair = play.Seek(() =>
        {
            // Seek retries until it finds the pickable cube within one pixel of the screen point
            // (400, 300) and a cube of the same colour.
            var pickable = Play.Pickable();
            GameObject centre = pickable.FirstOrDefault(c => Vector3.Distance(Camera.main.WorldToScreenPoint(c.transform.position), new Vector3(400, 300, 3)) < 1);
            GameObject partner = pickable.FirstOrDefault(c => c != centre && centre != null && Play.ColorOf(c) == Play.ColorOf(centre));
            return partner == null ? null : new[] { centre, partner };
        });
        play.Click(pair[0]);
        play.Click(pair[1]);
        // Clearing that pair takes the base count from 26 down to 24.
        Assert.Equal(24, play.Live<CreatCube>().baseCubeSum);
        Assert.Contains("text Tip: 过于遥远无法点击！", play.Run("click 400 300", "frames 1", "show"));
        // A refused click shows the distance tip and leaves the selection colour white.
        Assert.Equal(Color.white, play.Live<MouseSelete>().nowSeleteColor.color);
    }

    [Fact]
    public void MismatchReselectsASecondTapCancelsAndWallsAreIgnored()
    {
        using var play = new Play("call UIControl.UI_CheckLevel 2");
        var pickable = Play.Pickable();
        GameObject first = pickable[0], other = pickable.First(c => Play.ColorOf(c) != Play.ColorOf(first)), wall = pickable.Last(c => c != first && c != other);
        play.Click(first);
        play.Click(other);
        // A mismatched second pick moves the selection: the first cube goes back to scale 1, and
        // the other grows to 1.1.
        Assert.Equal((1f, 1.1f), (first.transform.localScale.x, MathF.Round(other.transform.localScale.x, 3)));
        play.Click(other);
        Assert.Equal(1, other.transform.localScale.x);
        // The tag is changed at runtime, so a cube that is already placed now counts as a wall.
        wall.tag = "Wall";
        play.Click(wall);
        play.Run("frames 1");
        Assert.Equal(1, wall.transform.localScale.x);
        Assert.Equal(Color.white, play.Live<MouseSelete>().nowSeleteColor.color);
        // Nothing was removed, so all 26 cubes remain.
        Assert.Equal(26, play.Live<CreatCube>().cubes.Count);
    }
}
