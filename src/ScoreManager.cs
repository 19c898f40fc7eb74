/*
 * Tracks the score, adds combo points when MouseSelete's isKeepingDoubleHit is set, and renders
 * numbers as Chinese numerals for the HUD and end screen. Update reads the isKeepingDoubleHit,
 * isAdded and isReadyPlay flags on the MouseSelete found on the MainCamera and sets isAdded so
 * points are added once. It also copies the score to PauseUI each frame. GetChineseNumber builds a
 * numeral digit by digit with place words and then trims zeros by string replacement;
 * GetChineseFloatNumber reuses it for the integer part.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class ScoreManager:MonoBehaviour
{
	/// <summary>
	/// Both arrays are indexed by doubleHitLevel, so it must stay in 0 to 5; level 0 gives a clear
	/// colour and empty text.
	/// </summary>
	private Color[] colors = new Color[] { Color.clear, Color.white, Color.yellow, Color.green, Color.blue, Color.red };
	private string[] describes = new string[] { string.Empty, "Good", "Nice", "Cool", "Excellent", "Unbelievable" };

	public PauseUI pauseUI;
	public Text text_showScore; // 显示悬浮的分数
	public Text text_score; // 显示积分(分数在模式二中显示)
	public Text text_describe; // 积分描述
	public Text text_endShowScore;  // 结算界面分数
	public Text text_endShowBestScore;  // 结算界面最佳分数
	public LevelAndStar levelAndStar;//星星管理者
	[HideInInspector]
	public int score; // 积分总值
	public bool needRecordScore = true; // 是否需要记录score
	private int baseScore = 20; // 基础积分
	private MouseSelete mouseSelectScript;

    void Start()
	{
		mouseSelectScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MouseSelete>();
	}

	void Update()
	{
		text_showScore.text = "分数:"+GetChineseNumber(score);     // 转换成字符串显示
		pauseUI.score = score;
		if (mouseSelectScript.isKeepingDoubleHit)
		{ // 关卡完成
			if (!mouseSelectScript.isAdded)
			{ // 保证计算分数过程中只得到一次积分
				// With baseScore 20, doubleHitLevel 2 adds 60; isAdded blocks a second add while
				// it stays true.
				score += baseScore * (mouseSelectScript.doubleHitLevel + 1);
				mouseSelectScript.isAdded = true;
			}
			if (needRecordScore)
			{
				text_score.text = (baseScore * (mouseSelectScript.doubleHitLevel + 1)).ToString("F0");
				text_score.color = text_describe.color = colors[mouseSelectScript.doubleHitLevel];
				text_describe.text = describes[mouseSelectScript.doubleHitLevel];
				Animator animator = GetComponent<Animator>();
				// The animation runs only for level 1 and up, and clearing isReadyPlay makes it
				// start once.
				if (mouseSelectScript.doubleHitLevel > 0 && mouseSelectScript.isReadyPlay)
				{
					animator.Play("_show");
					mouseSelectScript.isReadyPlay = false;
				}
				pauseUI.nowScore.text = "分数: " + GetChineseNumber(score);
				// The record shown is the higher of the live score and the stored score for the
				// level under key levlin, whose value serves as a one-based index.
				if (score > pauseUI.levelDataList.scores[(PlayerPrefs.GetInt("levlin") - 1)].score)
				{
					pauseUI.highScore.text = "记录: " + GetChineseNumber(score);
				}
				else
				{
					pauseUI.highScore.text = "记录: " + GetChineseNumber((int)pauseUI.levelDataList.scores[PlayerPrefs.GetInt("levlin") - 1].score);
				}
			}
		}
	}
	/// <summary>
	/// 获取中文分数
	/// </summary>
	/// <returns>The chinese score.</returns>
	public string GetChineseScore()
	{
		return GetChineseNumber(score);
	}
	/// <summary>
	/// 将数字属性转换成中文形式
	/// </summary>
	/// <returns>The chinese number.</returns>
	/// <param name="number">Number.</param>
	public string GetChineseNumber(long number)
	{
		string[] chineseNumber = new string[] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };
		string[] numberFormat = new string[] { string.Empty, string.Empty, "十", "百", "千", "万", "十", "百", "千", "亿", "十", "百", "千", "兆", "十", "百", "千" };
		// Values 0 to 10 map straight to one word.
		if (number <= 10)//10以内的数字直接取10以内某数
		{
			return chineseNumber[number];
		}
		else if (number < 20)//10～20之间数要除去第一个“一”,最小20(格式类似二十)
		{
			// For 11 to 19 the leading one is dropped: 15 gives 十五.
			return numberFormat[2] + chineseNumber[number % 10];
		}

		string chineseString = string.Empty;//中文转换连接以后的字符串；
		int numberLength = number.ToString().Length;//数值的长度
		// Builds from the last digit outward, pairing digit i from the right with numberFormat[i];
		// e.g. 105 becomes 一百零十五 before trimming.
		for (int i = 1; i <= numberLength; i++)
		{
			//倒序取得number的单个数字
			string currentNumber = number.ToString().Substring(numberLength - i, 1);
			chineseString = chineseNumber[int.Parse(currentNumber)] + numberFormat[i] + chineseString;
		}

		//下面就是一些简单的数值替换，可能并不准确，在某些特定的数值下可能会转换的中文数字不准确
		chineseString = chineseString.Replace("十零", "十"); //十零
		chineseString = chineseString.Replace("零十", "零");//零十
		chineseString = chineseString.Replace("零百", "零");//零百
		chineseString = chineseString.Replace("零千", "零");//零千
		chineseString = chineseString.Replace("零万", "万");//零万
		// Repeated collapsing shortens the runs of zeros left by long numbers.
		for (int i = 1; i <= numberLength / 2; i++)
		{
			chineseString = chineseString.Replace("零零", "零");//零零
		}
		chineseString = chineseString.Replace("零万", "零");
		chineseString = chineseString.Replace("零亿", "亿");
		chineseString = chineseString.Replace("零兆", "兆");
		chineseString = chineseString.Replace("零零", "零");
		//检查最后一位是否是0如果是那么不需要读出，如七零应该读出七即可，因此此处有以下替换
		if (chineseString.Substring(chineseString.Length - 1, 1).CompareTo(chineseNumber[0]) == 0)
		{
			chineseString = chineseString.Substring(0, chineseString.Length - 1);
		}
		return chineseString;
	}

	/// <summary>
	/// 将小数转换成中文形式(保留两位小数)
	/// 例如:100.12 -> 一百点一二
	/// </summary>
	/// <returns>The chinese float number.</returns>
	/// <param name="number">Number.</param>
	public string GetChineseFloatNumber(float number)
	{
		// Whole values go straight to the integer path, so 3.0 gives 三 with no 点.
		if (number == (long)number)//如果转换的是整数，那么直接转换整数
			return GetChineseNumber((long)number);

		string[] chineseNumber = new string[] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };

		string chineseString = string.Empty;

		// F2 rounds to two decimals, so the fraction part always has exactly two digits, after a
		// point whatever the culture.
		string[] currentNumber = number.ToString("F2", CultureInfo.InvariantCulture).Split(new char[] { '.' });
		// The part before the point, 100 in 100.12, goes through GetChineseNumber.
		string chineseInt = GetChineseNumber(long.Parse(currentNumber[0]));
		string chineseFloat = string.Empty;
		int floatLength = currentNumber[1].Length;
		// Digits after the point are read one by one without place words: .12 gives 一二, and .05
		// gives 零五.
		for (int i = 1; i <= floatLength; i++)//对小数点后的每个数单独取出来进行转换
		{
			//倒序取得number的单个数字
			string aFloat = currentNumber[1].Substring(floatLength - i, 1);
			chineseFloat = chineseNumber[int.Parse(aFloat)] + chineseFloat;
		}
		chineseString = chineseInt + "点" + chineseFloat;
		return chineseString;
	}
}
