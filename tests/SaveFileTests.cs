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
        data.SaveData("{\"levelList\":[" + string.Join(",", Enumerable.Range(0, 3).Select(i => $"{{\"index\":{i},\"score\":0,\"star\":0}}")) + "]}", path, "wlist1");
        data.UpdateScore(120, 1, 1);
        data.UpdateStar(2, 1, 1);
        LitJson.JsonData levels = LitJson.JsonMapper.ToObject(data.LoadData(path, "wlist1"))["levelList"];
        Assert.Equal("0 0 0|1 120 2|2 0 0", string.Join("|", Enumerable.Range(0, 3).Select(i => $"{levels[i]["index"]} {levels[i]["score"]} {levels[i]["star"]}")));

        data.DeleteData("wlist1", path);
        Assert.False(File.Exists(Path.Combine(path, "wlist1.data")));
    }
}
