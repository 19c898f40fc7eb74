using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void ChineseNumeralsDropTheLeadingOneZerosAndTrailingZero()
    {
        using var play = new Play();
        ScoreManager score = new GameObject("score").AddComponent<ScoreManager>();
        Assert.Equal("十五", score.GetChineseNumber(15));
        Assert.Equal("三百零五", score.GetChineseNumber(305));
        Assert.Equal("一万", score.GetChineseNumber(10000));
    }
}
