/*
 * Sets up and advances one world's levels. Awake makes sure the progress keys and the score file
 * exist, picks the current level from PlayerPrefs and copies that level's settings from the "diff"
 * resource into CreatCube; Start then switches on the play components and shows the level label.
 * UI_Next stores a better score or star count, moves the current level on, raises the highest
 * unlocked level and reloads, so Awake runs again with the new level. World 1 keeps its current
 * level under "levlin" and the other worlds under "levlin" plus the index.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Globalization;

public class LevelControl : MonoBehaviour {
	
	public int worldIndex = 1;
	public Sprite starOn;
	public Sprite starOff;
	public Text levelIndex;
	public LevelAndStar levelAndStar;
	public ScoreManager scoreManager;
	public PauseUI pauseUI;
	
	private DataList m_data;
	private LevelDataList m_levelDataList;
	private GameObject mainCamera;
	private GameObject cubeCreat;
	
	void Awake () {
		cubeCreat = GameObject.FindGameObjectWithTag("CreatObj");
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		CheckKeys();
		m_data = null;
		string key = "diff" + worldIndex;
		// The resource text must parse as a DataList.
		string str = Resources.Load(key).ToString();
		
		m_data = JsonMapper.ToObject<DataList>(str);
		string fileName = "score" + worldIndex;
		levelAndStar.CheckScoreFile(fileName);
		m_levelDataList = levelAndStar.GetLevelData(fileName);
		
		int indexLevel = 1;
		if (worldIndex != 1) {
			indexLevel = PlayerPrefs.GetInt("levlin"+worldIndex);
		}else {
			indexLevel = PlayerPrefs.GetInt("levlin");
		}
		// The value is capped at 15: a stored 17 reads as level 15 and uses levelList[14]. The key
		// must be at least 1, which CheckKeys ensures for a new player.
		indexLevel = indexLevel > 15 ? 15 : indexLevel;
		
		CreatCube cubeCreates = cubeCreat.GetComponent<CreatCube>();
		// The resource's numbers are read with a decimal point whatever the culture.
		cubeCreates.maxRange = float.Parse(m_data.levelList[indexLevel-1].mcRange, CultureInfo.InvariantCulture);
		cubeCreates.colorRange = m_data.levelList[indexLevel-1].cRange;
		cubeCreates.minTime = float.Parse(m_data.levelList[indexLevel-1].timer, CultureInfo.InvariantCulture);
		cubeCreates.propSum = m_data.levelList[indexLevel-1].propSum;
		cubeCreates.propRange = m_data.levelList[indexLevel-1].propRange;
		cubeCreates.wallSum = m_data.levelList[indexLevel-1].wallSum;
		
		cubeCreat.GetComponent<CreatCube>().needReset = false;
	}

	void Start () {
		cubeCreat.GetComponent<CreatCube>().enabled = true;
		cubeCreat.GetComponent<RotateControl>().enabled = true;
		mainCamera.GetComponent<MouseSelete>().enabled = true;
		
		GetComponent<PauseUI>().enabled = true;
		if (worldIndex != 1) {
			levelIndex.text = "关卡" + scoreManager.GetChineseNumber(PlayerPrefs.GetInt("levlin"+worldIndex));
		}else {
			levelIndex.text = "关卡" + scoreManager.GetChineseNumber(PlayerPrefs.GetInt("levlin"));
		}
	}
	
	/// <summary>
	/// A new player starts world 1 at level 2 and every other world at level 1; the tutorial scene
	/// stores its result in entry 0 of world 1's scores.
	/// </summary>
	private void CheckKeys(){
		if (!PlayerPrefs.HasKey("levlin")) {
			PlayerPrefs.SetInt("levlin", 2);
		}
		
		if (worldIndex != 1) {
			if (!PlayerPrefs.HasKey("levlin"+worldIndex)) {
				PlayerPrefs.SetInt("levlin" + worldIndex, 1);
			}
		}
	}
	
	/// <summary>
	/// starNum is written when the key is missing or holds less, so the key never drops.
	/// </summary>
	public void CheckKeys(string keyName, int starNum){
		if (!PlayerPrefs.HasKey(keyName)) {
			PlayerPrefs.SetInt(keyName, starNum);
		}else if (PlayerPrefs.GetInt(keyName) < starNum) {
			PlayerPrefs.SetInt(keyName, starNum);
		}
	}
	
	/// <summary>
	/// The parameter, not the worldIndex field, picks the branch and the keys, so a call with no
	/// argument uses the world-1 keys. The stored level L counts from 1, which makes scores[L-1]
	/// its entry.
	/// </summary>
	public void UI_Next(int worldIndex=1){

		if (worldIndex != 1) {
			//save user score data
			if (scoreManager.score > m_levelDataList.scores[PlayerPrefs.GetInt("levlin"+worldIndex)-1].score){
				levelAndStar.UpdateScore(m_levelDataList, worldIndex, PlayerPrefs.GetInt("levlin"+worldIndex)-1, scoreManager.score);
			}
			if (pauseUI.passLevel > m_levelDataList.scores[PlayerPrefs.GetInt("levlin"+worldIndex)-1].stars){
				levelAndStar.UpdateStars(m_levelDataList, worldIndex, PlayerPrefs.GetInt("levlin"+worldIndex)-1, pauseUI.passLevel);
			}
			
			// Past the last level the count stays at 15, the next world is unlocked to at least
			// iWorld.unlock and that world's scene is loaded.
			if (PlayerPrefs.GetInt("levlin" + worldIndex) >= 15) {
				
				PlayerPrefs.SetInt("levlin" + worldIndex, 15);
				CheckKeys("hlevlin" + (worldIndex+1), (int)iWorld.unlock);
				Application.LoadLevel("World" + (worldIndex+1));
			}else {
				PlayerPrefs.SetInt("levlin" + worldIndex, PlayerPrefs.GetInt("levlin"+worldIndex) + 1);
			}
			
			// hlevlin holds the highest level reached, which SetButtons uses to unlock buttons:
			// moving from level 5 to 6 while hlevlin is 5 raises it to 6.
			if (PlayerPrefs.GetInt("hlevlin" + worldIndex) < PlayerPrefs.GetInt("levlin" + worldIndex)) {
				PlayerPrefs.SetInt("hlevlin" + worldIndex, PlayerPrefs.GetInt("levlin" + worldIndex));
			}
			
		}else {
			//save user score data
			if (scoreManager.score > m_levelDataList.scores[PlayerPrefs.GetInt("levlin")-1].score){
				levelAndStar.UpdateScore(m_levelDataList, worldIndex, PlayerPrefs.GetInt("levlin")-1, scoreManager.score);
			}
			if (pauseUI.passLevel > m_levelDataList.scores[PlayerPrefs.GetInt("levlin")-1].stars){
				levelAndStar.UpdateStars(m_levelDataList, worldIndex, PlayerPrefs.GetInt("levlin")-1, pauseUI.passLevel);
			}
			
			if (PlayerPrefs.GetInt("levlin") >= 15) {
				
				PlayerPrefs.SetInt("levlin", 15);
				CheckKeys("hlevlin" + (worldIndex+1), (int)iWorld.unlock);
				Application.LoadLevel("World2");
				// World 2 loads in place of the reload below.
				return;
			}else {
				PlayerPrefs.SetInt("levlin", PlayerPrefs.GetInt("levlin") + 1);
			}
			
			if (PlayerPrefs.GetInt("hlevlin" + worldIndex) < PlayerPrefs.GetInt("levlin")) {
				PlayerPrefs.SetInt("hlevlin" + worldIndex, PlayerPrefs.GetInt("levlin"));
			}
		}
		
		
		//reload
		Application.LoadLevel(Application.loadedLevel);
	}
}
