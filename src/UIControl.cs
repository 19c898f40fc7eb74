/*
 * Drives the main menu. On load it prepares stored settings and progress, marks the level buttons
 * of two worlds as locked or open with star ratings, shows the version, opens the update log when
 * flagged, and matches the music button to the background music. Button handlers open or close
 * panels by index through their animators, store the chosen level in PlayerPrefs before loading a
 * scene, and toggle the music both live and in the option file. Most handlers play a click through
 * CheckAudio, which stays silent when the BGM-tagged source is missing or not playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIControl : MonoBehaviour
{
	//游戏入口选择界面.
	public GameObject _modeSelect;
	//游戏选项界面.
	public GameObject _option;
	//提示界面.
	public GameObject _tipBox;
	//关卡选择界面.
	public GameObject _level;
	//更新日志.
	public GameObject _updateLog;
	//游戏版本控件.
    public Text _version;
	//提示界面文本框.
	public Text tipBoxText;
    /// <summary>
    /// Only entry 0 is used, for the tip box.
    /// </summary>
    private string[] tipBoxTexts = { "Not open for the moment" };
	//点击菜单时的音效.
    public AudioClip click;
	//音乐按键.
	public Button button_Music;
	//切换音乐按键目标图片.
	public Sprite music_On, music_Off;
	//第一世界按键.
    public Button[] world1_Buttons;
	//第二世界按键.
	public Button[] world2_Buttons;
	//游戏关卡锁定状态图片.
	public Sprite levelLockSprite;
	//游戏关卡解锁状态图片.
	public Sprite levelOnSprite;
	//游戏选项访问接口.
	public GameData gameData;
	//游戏对话框界面访问接口.
	public PauseUI pauseUi;
	//游戏选项列表访问接口.
	public OptionList option;
	//关卡星级图片.
	public Sprite starOn,starOff;
	//游戏关卡访问接口.
	public LevelAndStar levelAndStar;
	//动画播放器.
	private Animator anim;

	public Texture2D test;

	//初始化.
    private void Awake()
    {
		//检查游戏选项文件.
		gameData.CheckOptionFile();

        //检查日志更新状态.
		PlayerPrefs.DeleteKey("updateLog9");

		//检查游戏进度.
        CheckKeys();
		//设置游戏关卡状态.
        levelAndStar.CheckScoreFile("score1");
		// CheckKeys runs earlier, so its default keys are in place before the level buttons are
		// set; each world's score file is checked before its buttons.
		levelAndStar.SetButtons(1, world1_Buttons, levelLockSprite, levelOnSprite);
		
        levelAndStar.CheckScoreFile("score2");
		levelAndStar.SetButtons(2, world2_Buttons, levelLockSprite, levelOnSprite);
		
		//显示游戏成绩.
		levelAndStar.SetStars(1, world1_Buttons, starOff, starOn);
		// Stars are set for both worlds after both score files have been checked.
		levelAndStar.SetStars(2, world2_Buttons, starOff, starOn);
    }
    private void Start()
    {
		//显示游戏版本.
		_version.text = "Version: " + Application.version;
		//显示更新日志.
        if (PlayerPrefs.GetInt("updateLog10") == (int)iUpdateLog.on)
        {
			// Shown only while updateLog10 still holds the on value that CheckKeys writes when the
			// key is missing; closing the log overwrites it.
			anim = _updateLog.GetComponent<Animator>();
            anim.Play("_open");
        }
		//音乐相关设置.
		if(GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>().isPlaying)
		{
			// The sprite follows whether the BGM-tagged source is playing at load time, not a
			// stored setting.
			button_Music.image.sprite = music_On;
		}else
		{
			button_Music.image.sprite = music_Off;
		}
    }
	//绑定的开启动画函数.
	public void AnimationOpen(int index)
	{
		// The index from the button is matched against iUI members, and the chosen panel's
		// animator is kept in anim for the play call below.
		switch(index)
		{
			case (int)iUI.modeSelect:
				anim = _modeSelect.GetComponent<Animator>();
				break;
			case (int)iUI.option:
				anim = _option.GetComponent<Animator>();
				break;
			case (int)iUI.tipBox:
				// The tip box text is reset before the box opens.
				tipBoxText.text = tipBoxTexts[0];
				anim = _tipBox.GetComponent<Animator>();
				break;
			case (int)iUI.level:
				anim = _level.GetComponent<Animator>();
				break;
			case (int)iUI.updateLog:
				anim = _updateLog.GetComponent<Animator>();
				break;
			default:
				Debug.LogError("_ERROR_Enter_Animation_Select_");
				break;
		}
		CheckAudio();
		anim.Play("_open");
	}
	//绑定的关闭动画函数.
	public void AnimationClose(int index)
	{
		switch(index)
		{
			case (int)iUI.modeSelect:
				anim = _modeSelect.GetComponent<Animator>();
				break;
			case (int)iUI.option:
				anim = _option.GetComponent<Animator>();
				break;
			case (int)iUI.tipBox:
				anim = _tipBox.GetComponent<Animator>();
				break;
			case (int)iUI.level:
				anim = _level.GetComponent<Animator>();
				break;
			case (int)iUI.updateLog:
				anim = _updateLog.GetComponent<Animator>();
				// 当关闭日志的时候已读.
				PlayerPrefs.SetInt("updateLog10", int.MinValue);
				break;
			default:
				Debug.LogError("_ERROR_Exit_Animation_Select_");
				break;
		}
		CheckAudio();
		anim.Play("_close");
	}
	//绑定的退出函数.
	public void UI_Exit()
	{
		CheckAudio();
		Application.Quit();
	}
	//绑定的关卡选择菜单功能.
    public void UI_SelectLevel(int index)
    {
		CheckAudio();
        // The chosen level reaches the next scene through the levlin key, which CheckKeys defaults
        // to 1.
        PlayerPrefs.SetInt("levlin", index);
        Application.LoadLevel("Main");
		
    }
    public void UI_FreedomMode()
    {
		CheckAudio();
        Application.LoadLevel("FreedomMode");
    }
    public void UI_ChallengeMode()
    {
		CheckAudio();
        Application.LoadLevel("ChallengeMode");
    }
    public void UI_ZenMode()
    {
		CheckAudio();
        Application.LoadLevel("ZenMode");
    }
    public void UI_CheckLevel(int index)
    {
		CheckAudio();
        // Same hand-off as UI_SelectLevel, but into the Level scene.
        PlayerPrefs.SetInt("levlin", index);
        Application.LoadLevel("Level");
    }
    public void Test()
    {
		CheckAudio();
        Application.LoadLevel("Test");
    }
	//播放点击音效.
    private void CheckAudio()
    {
        // A Unity object tests false when unassigned or destroyed, so a missing clip is logged
        // even while the music is off.
        if (click)
        {
			// The click is tied to the music: with no BGM-tagged object or a stopped source, no
			// sound plays; otherwise it plays at the world origin.
			if(GameObject.FindGameObjectWithTag("BGM")&&GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>().isPlaying)
			{
				AudioSource.PlayClipAtPoint(click, Vector3.zero);
			}
        }
        else
        {
            Debug.LogError("_ERROR_NO_Click_Effect_");
        }
    }
    //检查键值.
	private void CheckKeys ()
	{
		//检查游戏进度.
		if(!PlayerPrefs.HasKey("levlin"))
		{
			// Each key is written only when absent, so stored progress survives restarts; world 1
			// starts unlocked and world 2 locked.
			PlayerPrefs.SetInt("levlin", 1);
		}
		if(!PlayerPrefs.HasKey("hlevlin1"))
        {
			PlayerPrefs.SetInt("hlevlin1",(int)iWorld.unlock);
        }
		if(!PlayerPrefs.HasKey("hlevlin2"))
        {
			PlayerPrefs.SetInt("hlevlin2",(int)iWorld.@lock);
        }
		if(!PlayerPrefs.HasKey("updateLog10"))
		{
			PlayerPrefs.SetInt("updateLog10",(int)iUpdateLog.on);
		}
		//检查界面记录.
		if(!PlayerPrefs.HasKey("free1mint"))
		{
			// Records start at the largest float and int values, so any real result compares below
			// them.
			PlayerPrefs.SetFloat("free1mint", float.MaxValue);
		}
		if(!PlayerPrefs.HasKey("free1d5mint"))
		{
			PlayerPrefs.SetFloat("free1d5mint", float.MaxValue);
		}
		if(!PlayerPrefs.HasKey("free2mint"))
		{
			PlayerPrefs.SetFloat("free2mint", float.MaxValue);
		}
		if(!PlayerPrefs.HasKey("free2d5mint"))
		{
			PlayerPrefs.SetFloat("free2d5mint", float.MaxValue);
		}
		if(!PlayerPrefs.HasKey("free1mins"))
		{
			PlayerPrefs.SetInt("free1mins", int.MaxValue);
		}
		if(!PlayerPrefs.HasKey("free1d5mins"))
		{
			PlayerPrefs.SetInt("free1d5mins", int.MaxValue);
		}
		if(!PlayerPrefs.HasKey("free2mins"))
		{
			PlayerPrefs.SetInt("free2mins", int.MaxValue);
		}
		if(!PlayerPrefs.HasKey("free2d5mins"))
		{
			PlayerPrefs.SetInt("free2d5mins", int.MaxValue);
		}
	}
	//声音开关.
	private void OpenAudio()
	{
		// Writes iSound.on under both the sound key and the music key.
		PlayerPrefs.SetInt("nosound", (int)iSound.on);
		PlayerPrefs.SetInt("nomusic", (int)iSound.on);
	}
	public void option_Music()
	{
		//切换背景音乐.
		if(GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>().isPlaying)
		{
			GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>().Pause();
			button_Music.image.sprite = music_Off;
			// The option file is edited as text with string.Replace, which only matches the exact
			// spacing "key" : value, so differently formatted text is saved unchanged; both
			// replacements leave hasMusicEffect and isMute with the same value.
			if(gameData.CheckOptionFile())
			{
				string str = gameData.OptionFileToString();
				str = str.Replace("\"hasMusicEffect\" : true", "\"hasMusicEffect\" : false");
				str = str.Replace("\"isMute\" : true", "\"isMute\" : false");
				gameData.SaveOptionFile(str);
			}
		}
		else
		{
			GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>().Play();
			button_Music.image.sprite = music_On;
			if(gameData.CheckOptionFile())
			{
				string str = gameData.OptionFileToString();
				str = str.Replace("\"hasMusicEffect\" : false", "\"hasMusicEffect\" : true");
				str = str.Replace("\"isMute\" : false", "\"isMute\" : true");
				gameData.SaveOptionFile(str);
			}
		}
	}
	public void UI_CheckLevel_World2(int index)
	{
		// Unlike CheckAudio, a missing click clip is only logged while the music is playing.
		if(GameObject.FindGameObjectWithTag("BGM")&&GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>().isPlaying)
		{
			if(click)
			{
				AudioSource.PlayClipAtPoint(click, Vector3.zero);
			}else
			{
				Debug.LogError("_ERROR_NO_Click_Effect_");
			}
		}
		// World 2 levels use their own key, levlin2, and their own scene.
		PlayerPrefs.SetInt("levlin2", index);
		Application.LoadLevel("World2");
	}
}
