/*
 * Runs a timed challenge round that continues across scene reloads, with static fields carrying
 * the round length, running score and next cube range. Awake gives the cube creator the range
 * drawn on the previous load and draws the next one. Start restores the carried score and either
 * opens the intro panel or starts at once. Update counts the timer down while unpaused and shows
 * the score summary while paused. The UI handlers either reload with bonus time or save the high
 * score, reset the statics and reload or leave.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChanllengeMode : MonoBehaviour {

	public GameObject challengeMode;

	public Image image_timer;

	public Text text_timer;

	public PauseUI pauseUI;

	public Text text_showScore;

	public Text text_nowScore;

	public Text text_HighScore;

	public CreatCube cubeCreate;

	public RotateControl rotateControl;

	public MouseSelete mouseSelect;

	public ScoreManager scoreManger;

	/// <summary>
	/// These are static, so they survive Application.LoadLevel and carry one round's values into
	/// the next.
	/// </summary>
	private static float time = 60;

	private static int score = 0;

	private float timer = 60;

	private int nowScore = 0;

	private static int lastScore = 0;

	private static float cubeRange = 1f;

	private float[] perAddTime = { 30f, 45f, 60f };

	private bool paused = true;

	void Awake()
	{
		rotateControl.enabled = false;

		cubeCreate.enabled = false;

		// The creator gets the range drawn on the previous load, before a new one is drawn below.
		cubeCreate.maxRange = cubeRange;

		// Random.Range with ints excludes 5, so this gives 2, 3 or 4, meaning a range of 1, 1.5 or
		// 2 on the next load.
		cubeRange = 0.5f * Random.Range(2, 5);

		cubeCreate.minTime = timer;

		rotateControl.enabled = true;

		cubeCreate.enabled = true;
	}

	void Start()
	{
		if(!PlayerPrefs.HasKey("hchanscore"))
			PlayerPrefs.SetInt("hchanscore", (int)iScore.zero);

		if(!PlayerPrefs.HasKey("dontpop"))
			PlayerPrefs.SetInt("dontpop", (int)iBoolean.no);

		text_timer.text = time.ToString("F0");

		// While dontpop is no, the intro panel opens and waits, paused, for UI_Challenge_Sure; yes
		// starts at once.
		if(PlayerPrefs.GetInt("dontpop") == (int)iBoolean.no)
		{
			Animator anim = challengeMode.GetComponent<Animator>();

			anim.Play("_open");

			pauseUI.SetPause(true);
		}
		else
		{
			pauseUI.SetPause(false);

			paused = false;
		}

		// The carried total becomes the base this round adds to, and it is checked against the
		// stored high score first.
		lastScore = score;

		if(score > PlayerPrefs.GetInt("hchanscore"))
			PlayerPrefs.SetInt("hchanscore", lastScore);

		score += scoreManger.score;

		timer = time;
	}

	void Update()
	{
		if(score == 0)
			lastScore = 0;

		text_showScore.text = "分数："+ scoreManger.GetChineseNumber(score);

		nowScore = scoreManger.score;

		if(!pauseUI.GetIsPause())
		{
			if(!paused)
			{
			timer -= Time.deltaTime;

			// Whole seconds are shown down to 1, then tenths, and the count is clamped at 0
			// instead of going negative.
			if(timer >= 1)
				text_timer.text = timer.ToString("F0");

			else if(timer > 0)
				text_timer.text = timer.ToString("F1");

			else
				timer = 0;
			
			// The running total is earlier rounds plus this round, e.g. 120 + 35 = 155.
			score = lastScore + nowScore;

			// The fill is the share of time left, e.g. 30 of 60 seconds gives 0.5.
			image_timer.fillAmount = timer/time;
			}
		}
		else
		{
			// While paused, the summary shows the running total, and the record line shows that
			// total when it beats the stored high score.
			text_nowScore.text = "分数："+ scoreManger.GetChineseNumber(lastScore + nowScore);

			if(lastScore + nowScore > PlayerPrefs.GetInt("hchanscore"))
				text_HighScore.text = "记录："+ scoreManger.GetChineseNumber(score);

			else
				text_HighScore.text = "记录："+ scoreManger.GetChineseNumber(PlayerPrefs.GetInt("hchanscore"));
		}
	}

	public float GetTime()
	{
		return time;
	}

	public void UI_Chanllenge_Return()
	{
		// The total is kept as the high score before it is cleared.
		if(score > PlayerPrefs.GetInt("hchanscore"))
			PlayerPrefs.SetInt("hchanscore", score);

		lastScore = 0;

		time = 60;

		cubeRange = 1;

		cubeCreate.maxRange = cubeRange;

		score = 0;

		Application.LoadLevel("StartGame");
	}

	public void UI_Chanllenge_Next()
	{
		// Random.Range with ints excludes 100, so there are 99 outcomes: 50 add 30 s, 25 add 45 s
		// and 24 add 60 s, on top of the seconds still left.
		int random = Random.Range(1, 100);

		if(random <= 50)
			time = perAddTime[0] + timer;

		else if(random <= 75)
			time = perAddTime[1] + timer;

		else
			time = perAddTime[2] + timer;

		Application.LoadLevel(Application.loadedLevel);
	}

	public void UI_Chanllenge_Replay()
	{
		if(score > PlayerPrefs.GetInt("hchanscore"))
			PlayerPrefs.SetInt("hchanscore", score);

		lastScore = 0;

		time = 60;

		cubeRange = 1;

		cubeCreate.maxRange = cubeRange;

		score = 0;

		Application.LoadLevel(Application.loadedLevel);
	}

	public void UI_Challenge_Sure()
	{
		paused = false;

		pauseUI.SetPause(false);
	}

	public void Toggle_DontPop()
	{
		if(PlayerPrefs.GetInt("dontpop") == (int)iBoolean.no)
			PlayerPrefs.SetInt("dontpop", (int)iBoolean.yes);
		else
			PlayerPrefs.SetInt("dontpop", (int)iBoolean.no);
	}
}
