/*
 * Checks the save files. GameData keeps a per-level score and star list in a named file under
 * persistentDataPath. LevelAndStar keeps scores and stars for 15 levels, addressed either by ID or
 * by a "levelN" name. The tests write or update entries, read them back through each class's own
 * loader and compare the parsed values. The last test checks that bad updates leave the file
 * unchanged and how deletion reports on files that exist or are missing.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveFileTests
{
    [Fact]
    public void LevelListFileKeepsEachLevelsScoreAndStar()
    {
        using var play = new Play();
        GameData data = play.Live<GameData>();
        string path = Application.persistentDataPath;
        // The file is seeded with three zeroed levels, so that one later update can be seen in
        // isolation.
        data.SaveData("{\"levelList\":[" + string.Join(",", Enumerable.Range(0, 3).Select(i => $"{{\"index\":{i},\"score\":0,\"star\":0}}")) + "]}", path, "wlist1");
        data.UpdateScore(120, 1, 1);
        data.UpdateStar(2, 1, 1);
        LitJson.JsonData levels = LitJson.JsonMapper.ToObject(data.LoadData(path, "wlist1"))["levelList"];
        // Only index 1 takes the score of 120 and the 2 stars.
        Assert.Equal("0 0 0|1 120 2|2 0 0", string.Join("|", Enumerable.Range(0, 3).Select(i => $"{levels[i]["index"]} {levels[i]["score"]} {levels[i]["star"]}")));

        data.DeleteData("wlist1", path);
        // The file's name is its key plus ".data".
        Assert.False(File.Exists(Path.Combine(path, "wlist1.data")));
    }

    [Fact]
    public void ScoreFileUpdatesOneLevelsScoreAndStarsByIdOrByName()
    {
        using var play = new Play();
        LevelAndStar scores = play.Live<LevelAndStar>();
        scores.UpdateScore(null, 1, 2, 150f);
        scores.UpdateStars(null, 1, "level3", 3);
        scores.UpdateScore(null, 1, "level5", 90f);
        scores.UpdateStars(null, 1, 4, 2);
        scores.SaveScore("{}", "score1");
        // Names map to IDs one lower: "level3" gives ID 2 and "level5" gives ID 4.
        var levels = scores.GetLevelData("score1").scores.Select(l => (l.ID, (int)l.score, l.stars)).ToArray();
        Assert.Equal(15, levels.Length);
        Assert.Equal(new[] { (2, 150, 3), (4, 90, 2) }, levels.Where(l => l.Item2 > 0));
        // Levels that were never scored keep zero stars.
        Assert.All(levels.Where(l => l.Item2 == 0), l => Assert.Equal(0, l.stars));
    }

    [Fact]
    public void SaveFilesRefuseBadStarCountsNegativeScoresAndMissingFiles()
    {
        using var play = new Play();
        LevelAndStar scores = play.Live<LevelAndStar>();
        string before = play.File("score1.data");
        // Star counts of 4 and 0 and a negative score are all refused, and score1.data must not
        // change.
        scores.UpdateStars(null, 1, 0, 4);
        scores.UpdateStars(null, 1, 0, 0);
        scores.UpdateScore(null, 1, 0, -1f);
        Assert.Equal(before, play.File("score1.data"));

        GameData data = play.Live<GameData>();
        // isDeleteData returns false when the file is missing. For a file that exists it returns
        // true and removes that file.
        Assert.False(data.isDeleteData("wlist9.data", Application.persistentDataPath));
        Assert.True(data.isDeleteData("option.data", Application.persistentDataPath));
        Assert.False(File.Exists(Path.Combine(play.data, "option.data")));
    }
}
