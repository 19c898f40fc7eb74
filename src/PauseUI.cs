/*
 * Runs the in-game pause, game-end and level-select panels and the level countdown, and saves the
 * player's options. Awake finds the scene objects (cube creator, main camera, timer slider, BGM)
 * and loads options from option.data in persistent storage, or from the defaultOption resource,
 * through SetOptions. Start sets the timer range, and Update counts it down, grades the result
 * into passLevel once no base cubes remain, and opens the end panel through GameEndAnima. The UI_
 * callbacks play the click through CheckMusic, flip flags that Update and SaveOptions read, and
 * play "_open"/"_close" on the panels' Animators.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Globalization;
using LitJson;
public class PauseUI : MonoBehaviour {
	public bool isFreedomMode = false;
	public bool isChanllengeMode = false;
	/// <summary>
	/// When true, Awake, Start and Update do nothing, so cubeCreat and mainCamera stay unset for
	/// any callback that uses them.
	/// </summary>
	public bool isStartUI = false;
	/// <summary>
	/// Changed only by UI_ModeChange and read only by SaveOptions; SetOptions moves the toggles but
	/// does not assign this flag.
	/// </summary>
	private bool isFixedMode = true;
	private bool isShowFPS = true;
	/// <summary>
	/// Gates the click sound and the countdown clock; UI_SoundEffect copies it into RotateControl
	/// and MouseSelete.
	/// </summary>
	private bool hasMusic = true;
	public GameObject _pause;
	public GameObject _textFPS;
	public GameObject _gameEnd;
	public GameObject _level;
	/// <summary>
	/// GameEndAnima indexes this from 0 up to 2, so it needs at least three entries.
	/// </summary>
	public GameObject[] stars;
	private Slider fixedRotSpeed;
	private Slider timeSlider;
	private GameObject cubeCreat;
	private GameObject mainCamera;
	private GameObject halo;
	private GameObject bgm;
	private Animator anim;
	private AudioSource clock;
	public AudioClip click;
	public PauseElement pauseElement;
	public Text gameEndTitle;
	public Text clockTimer;
	public Text nowScore;
	public Text highScore;
	public Text freedomSave;
	public Button next;
	public Sprite starOn;
	public ScoreManager scoreManagerScript;
	public Button[] buttons;
	public Button[] buttons_World2;
	public LevelAndStar levelAndStar;
	public Sprite levelOnSprite;
	public Sprite levelLockSprite;
	public Sprite starOnSprite;
	public Sprite starOffSprite;
	public FreedomModeControl freedomMode;
	public ChanllengeMode chanllengeMode;
	/// <summary>
	/// Set by UI_Pause, SetPause and GameEndAnima; Update reads it to hold the freedom timer and
	/// keep the clock sound from starting.
	/// </summary>
	private bool isPause;
	private bool isShowHalo;
	/// <summary>
	/// The halo is looked up once, on the first Update, because CreatCube may not have made it yet
	/// during Awake.
	/// </summary>
	private bool isFindHalo;
	/// <summary>
	/// Keeps the clock sound from restarting every frame once fewer than ten seconds are left.
	/// </summary>
	private bool isClock;
	[HideInInspector]
	public int passLevel;
	[HideInInspector]
	public float levelMaxTime;
	private float freedomTimer = 0;
	/// <summary>
	/// Makes GameEndAnima run once per timed level end; UI_ShowLevel sets it back to false.
	/// </summary>
	private bool isLevelShow = false;
	/// <summary>
	/// Remembers which panel opened the level list, so UI_HideLevel can reopen that same panel.
	/// </summary>
	private bool isLevelFromPause;
	[HideInInspector]
	public float score = 0;
	[HideInInspector]
	public LevelDataList levelDataList;
	public LevelControl levelControl;

	void Awake() {
		if (!isStartUI) {
			if (GameObject.Find("CreatCube")) {
				cubeCreat = GameObject.Find("CreatCube");
			} else {
				Debug.LogError("_ERROR_No_Find_CREATGAMEOBJECT_");
			}
			
			if (GameObject.FindGameObjectWithTag("MainCamera")) {
				mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
			} else {
				Debug.LogError("_ERROR_No_Find_MAIMCAMERA_");
			}
			
			// Timed modes need the slider tagged "Timer". Freedom mode falls back to this object's
			// FreedomModeControl when none is set in the Inspector.
			if (!isFreedomMode) {
				if (GameObject.FindGameObjectWithTag("Timer")) {
					timeSlider = GameObject.FindGameObjectWithTag("Timer").GetComponent<Slider>();
				} else{
					Debug.LogError("_ERROR_No_Find_TIMER_Slider_");
				}
			} else if (!freedomMode) {
				freedomMode = gameObject.GetComponent<FreedomModeControl>();
			}
			
			// fixedRotSpeed is the slider that UI_ModeChange enables or disables and that
			// SaveOptions reads for the fixed rotation speed.
			if (cubeCreat.GetComponent<RotateControl>().fixedModeSlider) {
				fixedRotSpeed = cubeCreat.GetComponent<RotateControl>().fixedModeSlider;
			} else {
				Debug.LogError("_ERROR_No_Find_FIXEDROTATESPEED_Slider_");
			}
			
			if (GetComponent<AudioSource>()) {
				clock = GetComponent<AudioSource>();
			} else {
				Debug.LogWarning("_WARNING_NO_SELECTED_CLOCKAUDIOEFFECT_");
			}
			
			// BGM is started on load if it is silent, so SetOptions below can pause it when the
			// saved state says music is off; bgm must be set before SetOptions runs.
			if (GameObject.FindGameObjectWithTag("BGM")) {
				bgm = GameObject.FindGameObjectWithTag("BGM");
				if (!bgm.GetComponent<AudioSource>().isPlaying) {
					bgm.GetComponent<AudioSource>().Play();
				}
			} else {
				Debug.LogWarning("_WARNING_NO_FIND_BGM_");
			}

			// This first interactable state comes from RotateControl.isFreedom, and SetOptions
			// below then overrides it from the loaded options.
			if (cubeCreat.GetComponent<RotateControl>().isFreedom) {
				cubeCreat.GetComponent<RotateControl>().freeModeSlider.interactable = true;
				pauseElement.fixed90.interactable = pauseElement.fixed45.interactable = false;
			} else {
				cubeCreat.GetComponent<RotateControl>().freeModeSlider.interactable = false;
				pauseElement.fixed90.interactable = pauseElement.fixed45.interactable = true;
			}

			levelControl = gameObject.GetComponent<LevelControl>();

			levelAndStar.CheckScoreFile("score1");

			// A saved option file takes precedence; without one the bundled defaults are applied.
			FileInfo optionFile = new FileInfo(Application.persistentDataPath + @"/option.data");
			if (optionFile.Exists) {
				SetOptions(GetOptionFile());
			} else {
				SetOptions(GetDefaultOption());
			}

			levelAndStar.CheckScoreFile("score1");
			// The level records come from the "score1" file after CheckScoreFile has run on it.
			levelDataList = levelAndStar.GetLevelData("score1");
		}
	}

	void Start() {
		if (!isStartUI) {
			if (!isFreedomMode) {
				if (!isChanllengeMode) {
					// Normal levels take their time from CreatCube.minTime, and challenge mode
					// asks ChanllengeMode. The slider starts full and runs down toward 0.
					levelMaxTime = cubeCreat.GetComponent<CreatCube>().minTime;
				} else {
					levelMaxTime = chanllengeMode.GetTime();
				}
				
				timeSlider.minValue = 0;
				timeSlider.maxValue = levelMaxTime;
				timeSlider.value = timeSlider.maxValue;
			}
		}
	}

	void Update () {
		if (!isStartUI) {
			// isFindHalo is set even when no halo is found, so the lookup is never retried.
			if (!isFindHalo) {
				if (cubeCreat.GetComponent<CreatCube>().halo) {
					halo = cubeCreat.GetComponent<CreatCube>().halo;
				} else {
					Debug.LogError("_ERROR_No_Find_HALO_");
				}
				isFindHalo = true;
			}
			
			// The flags are applied every frame, so a toggle takes effect on the next frame.
			_textFPS.SetActive(isShowFPS);
			halo.SetActive(isShowHalo);
			
			if (!isFreedomMode) {
				// The countdown runs only while the cubes exist and RotateControl is active.
				// Pausing disables RotateControl, which freezes the time and, through the else
				// branch, pauses the clock sound.
				if (cubeCreat.GetComponent<CreatCube>().isCreated && cubeCreat.GetComponent<RotateControl>().isActiveAndEnabled) {
					levelMaxTime -= Time.deltaTime;
					timeSlider.value = levelMaxTime;
					
					// Under ten seconds the label shows one decimal, so 9.43 becomes "9.4". Below
					// 0.1 it shows "0" instead of "0.0" or a negative reading.
					if (levelMaxTime < 10) {
						clockTimer.text = levelMaxTime.ToString("F1");
						if (levelMaxTime < 0.1f) clockTimer.text = "0";
						if (hasMusic && !isClock && !isPause) {
							clock.Play();
							isClock = true;
						}
					} else {
						clockTimer.text = string.Empty;
					}
					
					// When time runs out, next is disabled and the end panel opens once. Clearing
					// isCreated stops the countdown on later frames.
					if (levelMaxTime <= 0) {
						gameEndTitle.text = "失败!";
						next.interactable = false;
						if (!isLevelShow) {
							GameEndAnima();
							isLevelShow = true;
						}
						cubeCreat.GetComponent<CreatCube>().isCreated = false;
					}
				} else {
					clock.Pause();
					isClock = false;
				}
				
				// Grading uses p = polyhedron: three stars at 20p³−120 or more, two strictly
				// between 12p³−120 and that, one otherwise. For p=3 the limits are 420 and 204, so
				// a score of 300 gets 2 stars and 204 gets 1.
				if (cubeCreat.GetComponent<CreatCube>().baseCubeSum <= 0) {
					if (scoreManagerScript.score >= Mathf.Pow(cubeCreat.GetComponent<CreatCube>().polyhedron, 3) * 20 -120) {
						passLevel = 3;
					} else if (scoreManagerScript.score < Mathf.Pow(cubeCreat.GetComponent<CreatCube>().polyhedron, 3) * 20 -120
					           && scoreManagerScript.score > Mathf.Pow(cubeCreat.GetComponent<CreatCube>().polyhedron, 3) * 12 -120) {
						passLevel = 2;
					} else if (scoreManagerScript.score <= Mathf.Pow(cubeCreat.GetComponent<CreatCube>().polyhedron, 3) * 12 -120) {
						passLevel = 1;
					}
					gameEndTitle.text = "过关!";
					next.interactable = true;
					if (!isLevelShow) {
						GameEndAnima();
						isLevelShow = true;
					}
				}
			} else {
				// Freedom mode counts elapsed time while not paused, and the label is rebuilt
				// every frame.
				if (!isPause) {
					freedomTimer += Time.deltaTime;
				}
				freedomSave.text = "时间: " + scoreManagerScript.GetChineseFloatNumber(freedomTimer) + " 秒";
				// There is no isLevelShow check here, so GameEndAnima runs again on every frame
				// while no base cubes remain.
				if (cubeCreat.GetComponent<CreatCube>().baseCubeSum <= 0) {
					gameEndTitle.text = "SUCCESS!";
					GameEndAnima();
				}
			}
		}
	}

	/// <summary>
	/// Stops rotation and mouse selection, marks the game paused, lights stars and opens the end
	/// panel. In freedom mode each range has one PlayerPrefs record for time and one for score,
	/// chosen by freedomMode.isTime.
	/// </summary>
	void GameEndAnima() {
		anim = _gameEnd.GetComponent<Animator>();
		cubeCreat.GetComponent<RotateControl>().enabled = false;
		mainCamera.GetComponent<MouseSelete>().enabled = false;

		if (isFreedomMode) {
			isPause = true;
			// The record key is chosen from maxRange's string form, with a point whatever the culture.
			// Only "1", "1.5", "2" and "2.5" have keys, and any other range is logged and no record is
			// saved.
			switch (cubeCreat.GetComponent<CreatCube>().maxRange.ToString(CultureInfo.InvariantCulture)) {
			case "1":
				if (freedomMode.isTime) {
					// The record is replaced only when the stored value is larger, so a lower time
					// or lower score counts as the better result, and a new record lights all
					// three stars.
					if (PlayerPrefs.GetFloat("free1mint") > freedomTimer) {
						for (int i = 0; i <3; i++) {
							stars[i].GetComponent<Image>().sprite = starOn;
						}
						PlayerPrefs.SetFloat("free1mint", freedomTimer);
					}
					// Range "1" formats through ScoreManager's GetChinese helpers, while the other
					// ranges print F2 or the raw number.
					nowScore.text = "分数: " + scoreManagerScript.GetChineseFloatNumber(freedomTimer);
					highScore.text = "记录: " + scoreManagerScript.GetChineseFloatNumber(PlayerPrefs.GetFloat("free1mint"));
				} else {
					if (PlayerPrefs.GetInt("free1mins") > scoreManagerScript.score) {
						for (int i = 0; i <3; i++) {
							stars[i].GetComponent<Image>().sprite = starOn;
						}
						PlayerPrefs.SetInt("free1mins", scoreManagerScript.score);
					}
					nowScore.text = "分数: " + scoreManagerScript.GetChineseScore();
					highScore.text = "记录: " + scoreManagerScript.GetChineseNumber(PlayerPrefs.GetInt("free1mins"));
				}
				break;
			case "1.5":
				if (freedomMode.isTime) {
					if (PlayerPrefs.GetFloat("free1d5mint") > freedomTimer) {
						for (int i = 0; i <3; i++) {
							stars[i].GetComponent<Image>().sprite = starOn;
						}
						PlayerPrefs.SetFloat("free1d5mint", freedomTimer);
					}
					nowScore.text = "分数: " + freedomTimer.ToString("F2");
					highScore.text = "记录: " + PlayerPrefs.GetFloat("free1d5mint").ToString("F2");
				} else {
					if (PlayerPrefs.GetInt("free1d5mins") > scoreManagerScript.score) {
						for (int i = 0; i <3; i++) {
							stars[i].GetComponent<Image>().sprite = starOn;
						}
						PlayerPrefs.SetInt("free1d5mins", scoreManagerScript.score);
					}
					nowScore.text = "分数: " + scoreManagerScript.score;
					highScore.text = "记录: " + PlayerPrefs.GetInt("free1d5mins");
				}
				break;
			case "2":
				if (freedomMode.isTime) {
					if (PlayerPrefs.GetFloat("free2mint") > freedomTimer) {
						for (int i = 0; i <3; i++) {
							stars[i].GetComponent<Image>().sprite = starOn;
						}
						PlayerPrefs.SetFloat("free2mint", freedomTimer);
					}
					nowScore.text = "分数: " + freedomTimer.ToString("F2");
					highScore.text = "记录: " + PlayerPrefs.GetFloat("free2mint").ToString("F2");
				} else {
					if (PlayerPrefs.GetInt("free2mins") > scoreManagerScript.score) {
						for (int i = 0; i <3; i++) {
							stars[i].GetComponent<Image>().sprite = starOn;
						}
						PlayerPrefs.SetInt("free2mins", scoreManagerScript.score);
					}
					nowScore.text = "分数: " + scoreManagerScript.score;
					highScore.text = "记录: " + PlayerPrefs.GetInt("free2mins");
				}
				break;
			case "2.5":
				if (freedomMode.isTime) {
					if (PlayerPrefs.GetFloat("free2d5mint") > freedomTimer) {
						for (int i = 0; i <3; i++) {
							stars[i].GetComponent<Image>().sprite = starOn;
						}
						PlayerPrefs.SetFloat("free2d5mint", freedomTimer);
					}
					nowScore.text = "分数: " + freedomTimer.ToString("F2");
					highScore.text = "记录: " + PlayerPrefs.GetFloat("free2d5mint").ToString("F2");
				} else {
					if (PlayerPrefs.GetInt("free2d5mins") > scoreManagerScript.score) {
						for (int i = 0; i <3; i++) {
							stars[i].GetComponent<Image>().sprite = starOn;
						}
						PlayerPrefs.SetInt("free2d5mins", scoreManagerScript.score);
					}
					nowScore.text = "分数: " + scoreManagerScript.score;
					highScore.text = "记录: " + PlayerPrefs.GetInt("free2d5mins");
				}
				break;
			default:
				Debug.Log("_SAVE_CUBECREAT_MAXRANGE_ERROR_");
				break;
			}
		} else {
			isPause = true;
			// Timed modes light the first passLevel stars; passLevel 2 lights stars[0] and
			// stars[1]. A timeout before any grading leaves passLevel at 0, so no stars light.
			for (int i = 0; i < passLevel; i ++) {
				stars[i].GetComponent<Image>().sprite = starOn;
			}
		}
		// anim was set to the end panel's Animator at the top of this method.
		anim.Play("_open");
	}

	/// <summary>
	/// Opening the panel disables rotation and selection, which also stops the countdown. Closing
	/// it writes the options and reloads them from the file, so the UI and RotateControl match what
	/// was saved.
	/// </summary>
	public void UI_Pause (bool isOn) {
		isPause = isOn;
		anim = _pause.GetComponent<Animator>();
		CheckMusic();
		if (isOn) {
			cubeCreat.GetComponent<RotateControl>().enabled = false;
			mainCamera.GetComponent<MouseSelete>().enabled = false;
			anim.Play("_open");
		} else {
			cubeCreat.GetComponent<RotateControl>().enabled = true;
			mainCamera.GetComponent<MouseSelete>().enabled = true;
			anim.Play("_close");
			SaveOptions();
			SetOptions(GetOptionFile());
		}
	}

	public void UI_ShowFPS() {
		CheckMusic();
		this.isShowFPS = !this.isShowFPS;
	}

	public void UI_ShowHalo() {
		CheckMusic();
		this.isShowHalo = !this.isShowHalo;
	}

	/// <summary>
	/// Needs click to be assigned even though it never plays it. It flips BGM between playing and
	/// paused, and SaveOptions stores the result as isMute.
	/// </summary>
	public void UI_Music() {
		if (click) {
			GameObject bgm = GameObject.FindGameObjectWithTag("BGM");
			if (bgm) {
				if (bgm.GetComponent<AudioSource>().isPlaying) {
					bgm.GetComponent<AudioSource>().Pause();
				} else {
					bgm.GetComponent<AudioSource>().Play();
				}
			} else {
				Debug.LogWarning("_WARNING_No_BGM_");
			}
		} else {
			Debug.LogError("_ERROR_NO_Click_Effect_");
		}
	}

	/// <summary>
	/// CheckMusic runs after the flip, so the click plays only when effects have just been turned
	/// on.
	/// </summary>
	public void UI_SoundEffect() {
		hasMusic = !hasMusic;
		cubeCreat.GetComponent<RotateControl>().hasMusic = hasMusic;
		mainCamera.GetComponent<MouseSelete>().hasMusic = hasMusic;
		CheckMusic();
	}

	/// <summary>
	/// In fixed mode the 90/45 toggles and the fixed speed slider are enabled and the free slider
	/// is disabled; free mode does the reverse.
	/// </summary>
	public void UI_ModeChange(bool isFixed) {
		isFixedMode = isFixed;
		CheckMusic();
		if (isFixed) {
			cubeCreat.GetComponent<RotateControl>().isFreedom = false;
			cubeCreat.GetComponent<RotateControl>().freeModeSlider.interactable = false;
			if (pauseElement.fixed90 && pauseElement.fixed45) {
				pauseElement.fixed45.interactable = pauseElement.fixed90.interactable = true;
			} else {
				Debug.LogError("_ERROR_No_Select_Toggle90_OR_45_");
			}
			if (fixedRotSpeed) {
				fixedRotSpeed.interactable = true;
			} else {
				Debug.LogError("_ERROR_No_Find_FIXEDROTATESPEED_Slider_");
			}
		} else {
			cubeCreat.GetComponent<RotateControl>().isFreedom = true;
			cubeCreat.GetComponent<RotateControl>().freeModeSlider.interactable = true;
			if (pauseElement.fixed90 && pauseElement.fixed45) {
				pauseElement.fixed45.interactable = pauseElement.fixed90.interactable = false;
			}else {
				Debug.LogError("_ERROR_No_Select_Toggle90_OR_45_");
			}
			if (fixedRotSpeed) {
				fixedRotSpeed.interactable = false;
			} else {
				Debug.LogError("_ERROR_No_Find_FIXEDROTATESPEED_Slider_");
			}
		}
	}

	public void UI_FixSpeedChange(bool is90) {
		CheckMusic();
		// Only the 90-degree choice also sets isRotateReset.
		if (is90) {
			cubeCreat.GetComponent<RotateControl>().isRotateReset = true;
			cubeCreat.GetComponent<RotateControl>().deg = 90;
		} else {
			cubeCreat.GetComponent<RotateControl>().deg = 45;
		}
	}

	/// <summary>
	/// Refreshes the lock and star sprites for both worlds, then closes the panel the list came
	/// from and opens the level panel.
	/// </summary>
	public void UI_ShowLevel(bool isPause) {
		isLevelFromPause = isPause;
		isLevelShow = false;
		levelAndStar.SetButtons(1, buttons, levelLockSprite, levelOnSprite);
		levelAndStar.SetStars(1, buttons, starOffSprite, starOnSprite);
		levelAndStar.SetButtons(2, buttons_World2, levelLockSprite, levelOnSprite);
		levelAndStar.SetStars(2, buttons_World2, starOffSprite, starOnSprite);
		CheckMusic();
		if (isPause) {
			anim = _pause.GetComponent<Animator>();
			anim.Play("_close");
		} else {
			anim = _gameEnd.GetComponent<Animator>();
			anim.Play("_close");
		}
		anim = _level.GetComponent<Animator>();
		anim.Play("_open");
	}

	public void UI_HideLevel(bool isPause) {
		// The argument is replaced by isLevelFromPause, so the panel reopened is always the one
		// recorded by UI_ShowLevel.
		isPause = isLevelFromPause;
		CheckMusic();
		anim = _level.GetComponent<Animator>();
		anim.Play("_close");
		if (isPause) {
			anim = _pause.GetComponent<Animator>();
			anim.Play("_open");
		} else {
			anim = _gameEnd.GetComponent<Animator>();
			anim.Play("_open");
		}
	}

	/// <summary>
	/// The index is stored under "levlin" in every case. 1 loads "Main", higher values load
	/// "Level", and 0 or less loads nothing.
	/// </summary>
	public void UI_CheckLevel(int index) {
		CheckMusic();
		PlayerPrefs.SetInt("levlin", index);
		if (index > 1) {
			Application.LoadLevel("Level");
		} else if (index == 1) {
			Application.LoadLevel("Main");
		}
	}
	
	public void UI_CheckLevel_World2(int index) {
		CheckMusic();
		PlayerPrefs.SetInt("levlin2", index);
		Application.LoadLevel("World2");
	}

	/// <summary>
	/// Throws if option.data is missing. Awake checks that the file exists first, and UI_Pause
	/// calls this only after SaveOptions has written it.
	/// </summary>
	public OptionList GetOptionFile() {
		// The reader is disposed when the method ends, even if reading or parsing throws.
		using StreamReader optionFileRead = new StreamReader(Application.persistentDataPath + @"/option.data");
		string str = optionFileRead.ReadToEnd();
		OptionList optionList = JsonMapper.ToObject<OptionList>(str);
		return optionList;
	}

	public OptionList GetDefaultOption() {
		string str = Resources.Load("defaultOption").ToString();
		OptionList optionList = JsonMapper.ToObject<OptionList>(str);
		return optionList;
	}

	/// <summary>
	/// Reads only options[0], so the list needs at least one entry. The music toggle takes isMute,
	/// and BGM is paused when that toggle is off but is never started here.
	/// </summary>
	public void SetOptions(OptionList optionList) {
		pauseElement.musicToggle.isOn = optionList.options[0].isMute;
		if (bgm) {
			if (bgm.GetComponent<AudioSource>().isPlaying && !pauseElement.musicToggle.isOn) {
				bgm.GetComponent<AudioSource>().Pause();
			}
		}

		pauseElement.musicEffectToggle.isOn = optionList.options[0].hasMusicEffect;
		hasMusic = optionList.options[0].hasMusicEffect;

		pauseElement.haloToggle.isOn = optionList.options[0].showHalo;
		isShowHalo = optionList.options[0].showHalo;

		pauseElement.fpsToggle.isOn = optionList.options[0].showFPS;
		isShowFPS = optionList.options[0].showFPS;

		if (optionList.options[0].isFixedMode) {
			pauseElement.isFixedModeToggleGroup.SetAllTogglesOff();
			cubeCreat.GetComponent<RotateControl>().freeModeSlider.interactable = false;
			pauseElement.fixedModeToggle.isOn = true;
			pauseElement.fixed90.interactable = pauseElement.fixed45.interactable = true;
		} else {
			pauseElement.isFixedModeToggleGroup.SetAllTogglesOff();
			pauseElement.freeModeToggle.isOn = true;
			cubeCreat.GetComponent<RotateControl>().freeModeSlider.interactable = true;
			pauseElement.fixed90.interactable = pauseElement.fixed45.interactable = false;
		}

		// Any fixedAngle other than 45 falls back to 90 degrees.
		if (optionList.options[0].fixedAngle == 45) {
			cubeCreat.GetComponent<RotateControl>().deg = 45;
			pauseElement.fixed45.isOn = true;
			pauseElement.fixed90.isOn = false;
		} else {
			cubeCreat.GetComponent<RotateControl>().deg = 90;
			pauseElement.fixed45.isOn = false;
			pauseElement.fixed90.isOn = true;
		}

		// The fixed speed goes into RotateControl.value, while the free speed is written straight
		// onto the free-mode slider.
		cubeCreat.GetComponent<RotateControl>().value = (float)optionList.options[0].fixedRotationSpeed;
		cubeCreat.GetComponent<RotateControl>().freeModeSlider.value = (float)optionList.options[0].freedomRotationSpeed;
		
	}

	/// <summary>
	/// The JSON is built by hand with keys matching the OptionList fields that GetOptionFile reads.
	/// Floats are written with a decimal point whatever the culture, so LitJson can parse them back.
	/// </summary>
	public void SaveOptions() {
		string options = "\"options\"";
		string jsonStart = "{\n\t" + options + " : [\n";
		string jsonEnd = "\n\t]\n}";
		// isMute is written from whether BGM is playing right now, so on the next SetOptions a
		// toggle that is on means music on.
		string entry = "\t\t{\n" 
			+ "\t\t\t\"fixedAngle\" : " + cubeCreat.GetComponent<RotateControl>().deg.ToString() + ",\n"
				+ "\t\t\t\"fixedRotationSpeed\" : " + fixedRotSpeed.value.ToString(CultureInfo.InvariantCulture) + ",\n"
				+ "\t\t\t\"freedomRotationSpeed\" : " + cubeCreat.GetComponent<RotateControl>().freeModeSlider.value.ToString(CultureInfo.InvariantCulture) + ",\n"
				+ "\t\t\t\"hasMusicEffect\" : " + hasMusic.ToString().ToLower() + ",\n"
				+ "\t\t\t\"isFixedMode\" : " + isFixedMode.ToString().ToLower() + ",\n"
				+ "\t\t\t\"isMute\" : " + bgm.GetComponent<AudioSource>().isPlaying.ToString().ToLower() + ",\n"
				+ "\t\t\t\"showFPS\" : " + isShowFPS.ToString().ToLower() + ",\n"
				+ "\t\t\t\"showHalo\" : " + isShowHalo.ToString().ToLower() + "\n"
				+ "\t\t}";
		StreamWriter sw;
		FileInfo optionFile = new FileInfo(Application.persistentDataPath + @"/option.data");
		// Both branches recreate the file, and an existing file is deleted first, so no old
		// content is left behind.
		if (!optionFile.Exists) {
			sw = optionFile.CreateText();
			sw.WriteLine(jsonStart);
		} else {
			File.Delete(Application.persistentDataPath + @"/option.data");
			sw = optionFile.CreateText();
			sw.WriteLine(jsonStart);
		}
		sw.WriteLine(entry);
		sw.WriteLine(jsonEnd);
		sw.Dispose();
	}

	public bool GetIsPause() {
		return this.isPause;
	}

	/// <summary>
	/// Unlike UI_Pause, this plays no animation or click and saves no options.
	/// </summary>
	public void SetPause(bool pauseState) {
		this.isPause = pauseState;
		cubeCreat.GetComponent<RotateControl>().enabled = !pauseState;
		mainCamera.GetComponent<MouseSelete>().enabled = !pauseState;
	}
	
	/// <summary>
	/// The click is played at the world origin through PlayClipAtPoint, and only when sound effects
	/// are on.
	/// </summary>
	public void CheckMusic() {
		if (hasMusic) {	
			if (click) {
				AudioSource.PlayClipAtPoint(click, Vector3.zero);
			} else {
				Debug.LogError("_ERROR_NO_Click_Effect_");
			}
		}
	}

	#region testControl
	public void test_Replay() {
		// Reloads the scene that is currently loaded.
		Application.LoadLevel(Application.loadedLevel);
	}

	public void test_Return() {
		Application.LoadLevel("StartGame");
	}
	#endregion

	/// <summary>
	/// Applies the defaults without writing the file; the next UI_Pause(false) saves them and
	/// reloads them.
	/// </summary>
	public void UI_ResetOption() {
		SetOptions(GetDefaultOption());
	}
}
