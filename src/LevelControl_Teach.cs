/*
 * Runs the tutorial scene. Tips advance one per tap or click while rotation and selection stay
 * off; after tip 10 both are switched on and tips 11 to 16 cycle on a timer. UI_Tnext stores the
 * result as entry 0 of world 1's score file and sends the player to level 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelControl_Teach : MonoBehaviour {

	public Text tip;
	public LevelAndStar levelAndStar;
	public ScoreManager scoreManager;
	public PauseUI pauseUI;

	private LevelDataList m_levelDataList;
	private RotateControl rotateControl;
	private MouseSelete mouseSelect;
	private bool isReady;
	private bool isMove;
	private int tipsIndex;
	/// <summary>
	/// Seconds before the first timed tip change; later changes wait 3 seconds.
	/// </summary>
	private float t=4f;
	private Animator anim;
	private string[] tips_cn = new string[]{
		"你好，欢迎来到本游戏",
		"本关我将告诉你游戏的基本玩法",
		"手指滑动屏幕来旋转方块",
		"手指点击来选择方块",
		"点击两个颜色相同的方块来消除他们",
		"在规定的时间条内消灭所有方块",
		"时间条显示在屏幕左侧",
		"距离太远的方块无法点击",
		"你也可以在屏幕上方查看提示",
		"现在你可以进入游戏世界了",
		"玩的开心 O(∩_∩)O",
		"手指滑动屏幕来旋转方块",
		"手指点击来选择方块",
		"点击两个颜色相同的方块来消除他们",
		"在规定的时间条内消灭所有方块",
		"时间条显示在屏幕左侧",
		"距离太远的方块无法点击"
	};

	void Start () {
		if (tip) {
			tip.text = tips_cn[0];
		}else {
			Debug.LogWarning("_WARNING_No_Find_TIP_TEXT_");
		}
		
		if (GameObject.FindGameObjectWithTag("CreatObj")) {
			rotateControl = GameObject.FindGameObjectWithTag("CreatObj").GetComponent<RotateControl>();
		}else {
			Debug.LogError("_ERROR_No_Find_CREAROBJ_");
		}
		
		if (GameObject.FindGameObjectWithTag("MainCamera")) {
			mouseSelect = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MouseSelete>();
		}else {
			Debug.LogError("_ERROR_No_Find_MAINCAMERA_");
		}
		anim = GetComponent<Animator>();
		// The "score1" file must already exist, because GetLevelData throws otherwise.
		m_levelDataList = levelAndStar.GetLevelData("score1");
		rotateControl.enabled = false;
		mouseSelect.enabled = false;
	}

	void Update () {
		tip.text = tips_cn[tipsIndex];
		if (!isReady) {
			if (Application.isMobilePlatform){
				if (Input.touchCount > 0){
					Touch tc = Input.GetTouch(0);
					// Ended fires once per tap, so holding a finger down advances only one tip.
					if (tc.phase == TouchPhase.Ended){
						if (tipsIndex < 10) {
							tip.text = tips_cn[++tipsIndex];
						}else {
							isReady = true;
						}
					}
				}
			}else {
				if (Input.GetMouseButtonDown(0)) {
					if (tipsIndex < 10) {
						tip.text = tips_cn[++tipsIndex];
					}else {
						isReady = true;
					}
				}
			}
		}else {
			if (!isMove) {
				anim.Play("_tmove");
				// Moves from the last intro tip, 10, to the first repeating tip, 11.
				tipsIndex++;
				rotateControl.enabled = true;
				mouseSelect.enabled = true;
				isMove = true;
			}else {
				t -= Time.deltaTime;
				
				// After the last tip, index 16, the cycle goes back to 11 and skips the intro
				// tips.
				if (t < 0) {
					anim.Play("_tchange");
					if (tipsIndex < tips_cn.Length-1) {
						tipsIndex++;
					}else {
						tipsIndex = 11;
					}
					t = 3f;
				}
			}
		}
	}

	public void UI_Tnext(){
		//save user score data
		if (scoreManager.score > m_levelDataList.scores[0].score){
			levelAndStar.UpdateScore(m_levelDataList, 1, 0, scoreManager.score);
		}
		if (pauseUI.passLevel > m_levelDataList.scores[0].stars){
			levelAndStar.UpdateStars(m_levelDataList, 1, 0, pauseUI.passLevel);
		}
		// Sets world 1's current level to 2, the level after the tutorial.
		PlayerPrefs.SetInt("levlin", 2);
		Application.LoadLevel("Level");
	}
}
