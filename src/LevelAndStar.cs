/*
 * Keeps per-world level progress in JSON files under Application.persistentDataPath, each named by
 * a given name plus ".data", and draws level-select buttons from that progress. CheckScoreFile
 * creates a missing file from the "defaultScore" text resource, and GetLevelData parses a file
 * into a LevelDataList. The Update methods reread the file, change the matching entries and write
 * the whole JSON back through SaveScore. SetButtons unlocks buttons from the "hlevlin" PlayerPrefs
 * count, and SetStars, run after it, reads each button's interactable state to draw its stars.
 */
using System;
using System.IO;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class LevelAndStar : MonoBehaviour {
	
	/// <summary>
	/// Button i is unlocked when i is below the count stored under "hlevlin" plus worldIndex: a
	/// count of 3 opens buttons 0 to 2 and locks the rest, and a missing key reads as 0 and locks
	/// them all. Each button needs at least four Image components, its own first, because images[1]
	/// to images[3] are used as its star slots.
	/// </summary>
	public void SetButtons(int worldIndex, Button[] buttons, Sprite levelLockSprite, Sprite levelOnSprite){
		for (int i=0; i<buttons.Length; i++) {
			Image[] images = buttons[i].GetComponentsInChildren<Image>();
			if(i <= PlayerPrefs.GetInt("hlevlin"+worldIndex)-1){
				buttons[i].interactable = true;
				
				images[1].enabled = images[2].enabled = images[3].enabled = buttons[i].interactable;
				
				buttons[i].gameObject.GetComponent<Image>().sprite = levelOnSprite;
			}else {
				buttons[i].interactable = false;
				
				images[1].enabled = images[2].enabled = images[3].enabled = buttons[i].interactable;
				
				buttons[i].GetComponentInChildren<Text>().text = String.Empty;
				buttons[i].gameObject.GetComponent<Image>().sprite = levelLockSprite;
			}
		}
	}
	
	/// <summary>
	/// For each unlocked button i, the first scores[i].stars slots get the on sprite and the rest
	/// get the off sprite. With 2 stars, images[1] and images[2] turn on and images[3] turns off;
	/// with 0 stars all three are off. The score file must exist, and its list must be at least as
	/// long as the run of unlocked buttons.
	/// </summary>
	public void SetStars(int worldIndex, Button[] buttons, Sprite starOffSprite, Sprite starOnSprite){
		LevelDataList levelDatas = GetLevelData("score" + worldIndex);
		for (int i=0; i<buttons.Length; i++) {
			Image[] images = buttons[i].GetComponentsInChildren<Image>();
			images[1].enabled = images[2].enabled = images[3].enabled = buttons[i].interactable;
			
			if (buttons[i].interactable){
				for (int j = 1; j <= levelDatas.scores[i].stars; j++) {
					images[j].sprite = starOnSprite;
				}
				
				for (int j = levelDatas.scores[i].stars + 1; j <= 3; j++) {
					images[j].sprite = starOffSprite;
				}
			}
		}
	}
	
	public void CheckScoreFile(LevelDataList levelDataList, string fileName){
		// If the file is missing, it is created from the "defaultScore" resource. Otherwise the
		// existing file is parsed. Either way the given list is filled with its scores.
		FileInfo scoreFile = new FileInfo(Application.persistentDataPath + "/" + fileName + ".data");
		if (!scoreFile.Exists){
			//copy data from default data
			TextAsset defaultScore = Resources.Load("defaultScore") as TextAsset;
			StreamWriter sw = scoreFile.CreateText();
			sw.WriteLine(defaultScore.text);
			// The scores come from the resource text itself, so this branch fills the list without
			// reading the new file back.
			levelDataList.scores = JsonMapper.ToObject<LevelDataList>(defaultScore.text).scores;
			sw.Dispose();
		}else {
			StreamReader sr = new StreamReader(Application.persistentDataPath + "/" + fileName + ".data");
			string content = sr.ReadToEnd();
			levelDataList.scores = JsonMapper.ToObject<LevelDataList>(content).scores;
			sr.Dispose();
		}
	}
	
	/// <summary>
	/// Only creates the file when it is missing and loads nothing, so callers follow it with
	/// GetLevelData.
	/// </summary>
	public void CheckScoreFile(string fileName){
		FileInfo scoreFile = new FileInfo(Application.persistentDataPath + "/" + fileName + ".data");
		if (!scoreFile.Exists){
			TextAsset defaultScore = Resources.Load("defaultScore") as TextAsset;
			StreamWriter sw = scoreFile.CreateText();
			sw.WriteLine(defaultScore.text);
			sw.Dispose();
		}
	}
	
	/// <summary>
	/// StreamReader throws when the file is missing, so CheckScoreFile has to run before the first
	/// call.
	/// </summary>
	public LevelDataList GetLevelData(string fileName){
		StreamReader sr = new StreamReader(Application.persistentDataPath + "/" + fileName + ".data");
		string content = sr.ReadToEnd();
		sr.Dispose();
		return JsonMapper.ToObject<LevelDataList>(content);
	}
	
	/// <summary>
	/// FileInfo.CreateText truncates an existing file, so with isUpdate the new JSON replaces the
	/// old in full; without it, an existing file is left unchanged.
	/// </summary>
	public void SaveScore(string scoreData, string fileName, bool isUpdate=false){
		//save score data
		FileInfo scoreFile = new FileInfo(Application.persistentDataPath + "/" + fileName + ".data");
		if (!scoreFile.Exists){
			StreamWriter sw = scoreFile.CreateText();
			sw.Write(scoreData);
			sw.Dispose();
		}else{
			if (isUpdate){
				File.Delete(Application.persistentDataPath + "/" + fileName + "score1.data");
				StreamWriter sw = scoreFile.CreateText();
				sw.Write(scoreData);
				sw.Dispose();
			}else{
				Debug.Log("_ScoreDataFile_Already_Exists");
				return;
			}
		}
	}
	
	/// <summary>
	/// Negative scores are refused, and a missing file is left alone. The file is parsed as loose
	/// JsonData so that top-level keys other than "scores" survive the rewrite. Every entry whose
	/// name matches gets the new score. The scratch array has 15 slots, so the file may hold at
	/// most 15 entries.
	/// </summary>
	public void UpdateScore(LevelDataList levelDataList, int worldIndex, string levelName, float score){
		
		if (score >= 0f) {
			
			LevelData[] levelDatas = new LevelData[15];
			FileInfo scoreDataFile = new FileInfo(Application.persistentDataPath + "/score" + worldIndex + ".data");
			//update SAVE
			if (scoreDataFile.Exists) {
				StreamReader sr = new StreamReader(Application.persistentDataPath + "/score" + worldIndex + ".data");
				JsonData jd_a = JsonMapper.ToObject(sr.ReadToEnd());
				JsonData jd = jd_a["scores"];
				for (int i = 0; i < jd.Count; i++){
					levelDatas[i] = JsonMapper.ToObject<LevelData>(jd[i].ToJson());
					if (levelDatas[i].name.CompareTo(levelName) == 0){
						levelDatas[i].score = score;
					}
				}
				// The typed array is serialized and parsed again to get a JsonData node that can
				// replace "scores".
				jd_a["scores"] = JsonMapper.ToObject(JsonMapper.ToJson(levelDatas));
				sr.Dispose();
				SaveScore(jd_a.ToJson(), "score" + worldIndex, true);
				levelDataList = GetLevelData("score" + worldIndex);
			}
		}else {
			Debug.LogWarning("_UpdateScore_Num_Error_");
			return;
		}
	}
	
	/// <summary>
	/// Same steps as the overload above, but entries are matched by ID.
	/// </summary>
	public void UpdateScore(LevelDataList levelDataList, int worldIndex, int levelID, float score){
		
		if (score >= 0f) {
			
			LevelData[] levelDatas = new LevelData[15];
			FileInfo scoreDataFile = new FileInfo(Application.persistentDataPath + "/score" + worldIndex + ".data");
			//update SAVE
			if (scoreDataFile.Exists) {
				StreamReader sr = new StreamReader(Application.persistentDataPath + "/score" + worldIndex + ".data");
				JsonData jd_a = JsonMapper.ToObject(sr.ReadToEnd());
				JsonData jd = jd_a["scores"];
				for (int i = 0; i < jd.Count; i++){
					levelDatas[i] = JsonMapper.ToObject<LevelData>(jd[i].ToJson());
					if (levelDatas[i].ID == levelID){
						levelDatas[i].score = score;
					}
				}
				jd_a["scores"] = JsonMapper.ToObject(JsonMapper.ToJson(levelDatas));
				sr.Dispose();
				SaveScore(jd_a.ToJson(), "score" + worldIndex, true);
				levelDataList = GetLevelData("score" + worldIndex);
			}
		}else {
			Debug.LogWarning("_UpdateScore_Num_Error_");
			return;
		}
	}
	
	/// <summary>
	/// Only star counts from 1 to 3 pass CheckStars. Entries with the given ID are updated, and the
	/// file is rewritten as in UpdateScore.
	/// </summary>
	public void UpdateStars(LevelDataList levelDataList, int worldIndex, int levelID, int stars){
		if (CheckStars(stars)) {
			LevelData[] levelDatas = new LevelData[15];
			FileInfo scoreDataFile = new FileInfo(Application.persistentDataPath + "/score" + worldIndex + ".data");
			//update SAVE
			if (scoreDataFile.Exists) {
				StreamReader sr = new StreamReader(Application.persistentDataPath + "/score" + worldIndex + ".data");
				JsonData jd_a = JsonMapper.ToObject(sr.ReadToEnd());
				JsonData jd = jd_a["scores"];
				for (int i = 0; i < jd.Count; i++){
					levelDatas[i] = JsonMapper.ToObject<LevelData>(jd[i].ToJson());
					if (levelDatas[i].ID == levelID){
						levelDatas[i].stars = stars;
					}
				}
				jd_a["scores"] = JsonMapper.ToObject(JsonMapper.ToJson(levelDatas));
				sr.Dispose();
				SaveScore(jd_a.ToJson(), "score" + worldIndex, true);
				levelDataList = GetLevelData("score" + worldIndex);
			}
		}else {
			Debug.LogWarning("_UpdateStar_Num_Error_");
			return;
		}
	}
	
	public void UpdateStars(LevelDataList levelDataList, int worldIndex, string levelName, int stars){
		if (CheckStars(stars)) {
			LevelData[] levelDatas = new LevelData[15];
			FileInfo scoreDataFile = new FileInfo(Application.persistentDataPath + "/score" + worldIndex + ".data");
			//update SAVE
			if (scoreDataFile.Exists) {
				StreamReader sr = new StreamReader(Application.persistentDataPath + "/score" + worldIndex + ".data");
				JsonData jd_a = JsonMapper.ToObject(sr.ReadToEnd());
				JsonData jd = jd_a["scores"];
				for (int i = 0; i < jd.Count; i++){
					levelDatas[i] = JsonMapper.ToObject<LevelData>(jd[i].ToJson());
					if (levelDatas[i].name.CompareTo(levelName) == 0){
						levelDatas[i].stars = stars;
					}
				}
				jd_a["scores"] = JsonMapper.ToObject(JsonMapper.ToJson(levelDatas));
				sr.Dispose();
				SaveScore(jd_a.ToJson(), "score" + worldIndex, true);
				levelDataList = GetLevelData("score" + worldIndex);
			}
		}else {
			Debug.LogWarning("_UpdateStar_Num_Error_");
			return;
		}
	}
	
	private bool CheckStars(int stars){
		if (stars > 3 || stars < 1) {
			return false;
		}
		return true;
	}
}

/// <summary>
/// Holds one level's difficulty settings from a "diff" resource. timer and mcRange stay as text
/// until LevelControl parses them.
/// </summary>
[System.Serializable]
public class LevelPers {
	public string name;
	public string timer;
	public string mcRange;
	public int cRange;
	public int propSum;
	public int propRange;
	public int wallSum;
}

[System.Serializable]
public class DataList {
	public List<LevelPers> levelList;
}
