/*
 * Keeps the chosen color mode in PlayerPrefs under colorMode and shows it in a group of toggles.
 * Start writes 0 on first launch and then switches on the toggle whose list index equals the
 * stored value. SetColorMode saves a new value that Start reads on the next load.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class OptionControl : MonoBehaviour {
    public AudioClip click;
    /// <summary>
    /// 各种颜色模式切换Toggle挂载
    /// </summary>
    public List<Toggle> toggles;
    /// <summary>
    /// 切换颜色的ToggleGroup
    /// </summary>
    public ToggleGroup toggleGroup;

	// Use this for initialization
	void Start () {
        // 判断是否为第一次进入
        if (!PlayerPrefs.HasKey ("colorMode")) {
            PlayerPrefs.SetInt("colorMode", 0);
        }
        
        // Values 0 to 4 each clear the group and switch on the toggle at that index, so the list
        // needs at least five entries for mode 4; any other stored value leaves the toggles as
        // they are.
        switch (PlayerPrefs.GetInt("colorMode")) {
        case 0:
            toggleGroup.SetAllTogglesOff();
            toggles[0].isOn = true;
            break;
        case 1:
            toggleGroup.SetAllTogglesOff();
            toggles[1].isOn = true;
            break;
        case 2:
            toggleGroup.SetAllTogglesOff();
            toggles[2].isOn = true;
            break;
        case 3:
            toggleGroup.SetAllTogglesOff();
            toggles[3].isOn = true;
            break;
        case 4:
            toggleGroup.SetAllTogglesOff();
            toggles[4].isOn = true;
            break;
        default :
            break;
        }
	}

    /// <summary>
    /// 点击toggle控制颜色模式
    /// </summary>
    public void SetColorMode(int mode) {
        // The click plays only while an object tagged BGM exists and its AudioSource is playing;
        // otherwise the mode is saved silently.
        if (GameObject.FindGameObjectWithTag("BGM") && GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>().isPlaying) {
            AudioSource.PlayClipAtPoint(click, Vector3.zero);
        }
        // 设置单位记录器用来判断颜色类型
    PlayerPrefs.SetInt ("colorMode", mode);
    }
}
