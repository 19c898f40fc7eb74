/*
 * Shows an item tutorial panel on chosen levels and keeps the game paused until the player
 * confirms it. Awake reads the current level from PlayerPrefs and, if showLevelIndex lists that
 * level, picks the matching ShowList entry for a range of info entries and their images. Start
 * then loads item names and explanations from the propInfo JSON resource and fills the first page.
 * Tips_Next and Tips_Last page through the range with wrap-around, and Tips_Sure lifts the pause
 * and moves the shared showIndex on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class PropTips : MonoBehaviour {
    public PauseUI pauseUI;
    public LevelControl levelControl;
    public GameObject tips;
    public RawImage propImage;
    public Text text_name;
    public Text text_explain;
    public Text text_nowNum;
    public Text text_sum;
    public List<int> showLevelIndex = new List<int>();  // 显示道具提示关卡索引
    public List<ShowList> showList; // 各关卡的道具提示内容
    /// <summary>
    /// One-based page number shown to the player; images[index - 1] is the page's picture, so each
    /// ShowList needs one image per entry in its range.
    /// </summary>
    int index = 1;
    private PropInfoList m_propInfo; // 道具说明
    private int propIndex; // 读取道具说明的索引
    private int propStartIndex; // 起始道具索引    
    /// <summary>
    /// -1 marks an open end, which Start replaces with the last entry of the loaded info list.
    /// </summary>
    private int propEndIndex = -1; // 终止道具索引
    /// <summary>
    /// Static, so every PropTips shares it and it keeps its value across scene reloads; Awake
    /// overwrites it only on listed levels.
    /// </summary>
    private static int showIndex = 0; // 提示索引
    private bool isPause = true; // 是否暂停
    private int nowLevel = 1; // 当前关卡

    [System.Serializable]
    public class PropInfo {
        public string name;
        public string explain;
    }

    [System.Serializable]
    public class PropInfoList {
        public List<PropInfo> info;
    }

    [System.Serializable]
    public class ShowList {
        public int startIndex;
        public int endIndex;
        public List<Texture2D> images;
    }

    void Awake() {
        if(levelControl.worldIndex == 1) {
            // World 1 reads key levlin; other worlds append their worldIndex to the key.
            nowLevel = PlayerPrefs.GetInt("levlin");
        }
        else {
            nowLevel = PlayerPrefs.GetInt("levlin" + levelControl.worldIndex);
        }

        if(showLevelIndex.Contains(nowLevel)) {
            showIndex = showLevelIndex.FindIndex(re => re == nowLevel);
            tips.SetActive(true);
            propStartIndex = showList[showIndex].startIndex;
            propEndIndex = showList[showIndex].endIndex;
        }
        else {
            tips.SetActive(false);
            // With no tips to show, the game is not held paused.
            isPause = false;
        }
        propIndex = propStartIndex;
    }

    // Use this for initialization
    void Start() {
        if(ReloadPropInfo()) {
            if(propEndIndex == -1) {
                propEndIndex = m_propInfo.info.Count - 1;
            }
            pauseUI.SetPause(isPause);
            // Runs even when the panel is hidden, using whatever showIndex holds, so that ShowList
            // and its first image must exist too.
            propImage.texture = showList[showIndex].images[index - 1];
            text_name.text = m_propInfo.info[propIndex].name;
            text_explain.text = m_propInfo.info[propIndex].explain;
            text_nowNum.text = index.ToString();
            // The count is inclusive: a range of 3 to 5 shows /3.
            text_sum.text = "/" + Mathf.Abs(propEndIndex - propStartIndex + 1);
        }
    }

    void Update() {
        // Holds the pause while either PauseUI is already paused or this panel still wants it;
        // false is passed only when both are clear.
        if(pauseUI.GetIsPause()) {
            pauseUI.SetPause(pauseUI.GetIsPause());
        }
        else {
            pauseUI.SetPause(isPause);
        }
    }

    bool ReloadPropInfo() {
        TextAsset text = Resources.Load("propInfo") as TextAsset;
        string strInfo = text.text;
        m_propInfo = JsonMapper.ToObject<PropInfoList>(strInfo);
        if(JsonMapper.HasInterpretError()) {
            Debug.LogError(JsonMapper.GetInterpretError());
            return false;
        }
        return true;
    }

    public void Tips_Next() {
        pauseUI.CheckMusic();
        ++propIndex;
        ++index;
        // 判定循环
        if(propIndex > propEndIndex) {
            propIndex = propStartIndex;
            index = 1;
        }
        propImage.texture = showList[showIndex].images[index - 1];
        text_name.text = m_propInfo.info[propIndex].name;
        text_explain.text = m_propInfo.info[propIndex].explain;
        text_nowNum.text = index.ToString();
    }

    public void Tips_Last() {
        pauseUI.CheckMusic();
        --propIndex;
        --index;
        // 判定循环
        if(propIndex < propStartIndex) {
            // Example with range 3 to 5: Last from entry 3 jumps to entry 5, page 3.
            propIndex = propEndIndex;
            index = Mathf.Abs(propEndIndex - propStartIndex + 1);
        }
        propImage.texture = showList[showIndex].images[index - 1];
        text_name.text = m_propInfo.info[propIndex].name;
        text_explain.text = m_propInfo.info[propIndex].explain;
        text_nowNum.text = index.ToString();
    }

    public void Tips_Sure() {
        pauseUI.CheckMusic();
        isPause = false;
        pauseUI.SetPause(isPause);
        // Moves the shared index on to the next ShowList, wrapping to 0 after the last.
        if(showIndex < showList.Count - 1) {
            ++showIndex;
        }
        else {
            showIndex = 0;
        }
    }
}
