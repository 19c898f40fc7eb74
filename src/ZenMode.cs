/*
 * Runs a timed mode that counts down from time while the player rotates and selects, then pauses
 * and keeps the best score in PlayerPrefs. Start either shows an explanation panel and waits for
 * UI_Zen_Sure, or, when the player chose not to see it again, enables the controls at once. The
 * local paused flag and pauseUI's pause state together decide whether the clock runs. In every
 * state, the displayed score climbs toward scoreManage.score by 2 per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZenMode : MonoBehaviour
{
    public GameObject explain;

    public Text text_timeShow;
    public Text text_score;
    public Text text_nowScore;
    public Text text_highScore;
    public Image image_timeShow;

    public ScoreManager scoreManage;
    public PauseUI pauseUI;
    public RotateControl rotateControl;
    public MouseSelete mouseSelect;

    public float time = 90;
    int score;

    /// <summary>
    /// Stays true until the player confirms the explanation, and while it is true Update disables
    /// the controls.
    /// </summary>
    bool paused = true;

    void Start()
    {
        if (!PlayerPrefs.HasKey("donpopzen"))
        {
            PlayerPrefs.SetInt("donpopzen", (int)iBoolean.no);
        }
        if (!PlayerPrefs.HasKey("zenhigh"))
        {
            PlayerPrefs.SetInt("zenhigh", (int)iScore.zero);
        }

        text_score.text = scoreManage.GetChineseScore();
        text_timeShow.text = scoreManage.GetChineseFloatNumber(time);

        pauseUI.SetPause(true);
        if(PlayerPrefs.GetInt("donpopzen") == (int)iBoolean.no)
        {
            paused = true;
            pauseUI.SetPause(true);

            Animator anim = explain.GetComponent<Animator>();
            anim.Play("_open");
        }else
        {
            rotateControl.enabled = true;
            mouseSelect.enabled = true;
            paused = false;
            pauseUI.SetPause(false);
        }
    }

    void Update()
    {
        if(!pauseUI.GetIsPause())
        {
            if(!paused)
            {
                time -= Time.deltaTime;

                // The bar is full at 90 seconds left; with 45 left it is half full.
                image_timeShow.fillAmount = time / 90;
                if (time > 0)
                {
                    text_timeShow.text = scoreManage.GetChineseNumber((int)time);
                }
                else
                {
                    // Once time reaches zero the game stays paused, and the branch below shows and
                    // stores the final score.
                    pauseUI.SetPause(true);
                }
            }else
            {
                if(rotateControl.isActiveAndEnabled)
                {
                    rotateControl.enabled = false;
                    mouseSelect.enabled = false;
                }
            }
           
        }
        else
        {
            // This branch runs whenever pauseUI reports a pause, including while the explanation
            // is open and after the countdown, so the high score is checked on each such frame.
            text_nowScore.text = "境界：" + scoreManage.GetChineseScore();

            if (scoreManage.score > PlayerPrefs.GetInt("zenhigh"))
            {
                PlayerPrefs.SetInt("zenhigh", scoreManage.score);
            }
            text_highScore.text = "最佳境界：" + scoreManage.GetChineseNumber(PlayerPrefs.GetInt("zenhigh"));
        }

        if (score < scoreManage.score)
        {
            // Example: from 0 with a score of 10, the display reaches 10 after five frames.
            score += 2;
            text_score.text = scoreManage.GetChineseNumber(score);
        }
    }

    public void UI_Zen_Sure()
    {
            rotateControl.enabled = true;
            mouseSelect.enabled = true;
            paused = false;
            pauseUI.SetPause(false);

    }

    public void UI_Zen_DontPop()
    {
        if(PlayerPrefs.GetInt("donpopzen") == (int)iBoolean.no)
        {
            // Each call flips the stored choice.
            PlayerPrefs.SetInt("donpopzen", (int)iBoolean.yes);
        }else
        {
            PlayerPrefs.SetInt("donpopzen", (int)iBoolean.no);
        }
    }

    public void UI_Zen_Replay()
    {
        // Reloads the current scene, so the countdown restarts from the scene's values.
        Application.LoadLevel(Application.loadedLevel);
    }
}
