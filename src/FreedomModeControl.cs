using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class FreedomModeData
{
	public string name;

	public float score;
}

public class FreedomModeControl : MonoBehaviour {

	public GameObject _select;

	public GameObject creatObj;

	public PauseUI pauseui;

	public MouseSelete mouseselect;

	//Put Click_Effect_Prefab to this.
	public AudioClip click;

	public GameObject score;

	public Toggle toggle_time, toggle_score;

	public bool isTime = true;

	public Text showTime, showScore;


    /// <summary>
    /// Keeps the cube builder off until Button_Sure, so the chosen difficulty reaches maxRange
    /// before CreatCube.Start reads it.
    /// </summary>
    void Start()
	{
		// Disable at start, avoid conflit with operation of menu.
		pauseui.enabled = false;

		creatObj.GetComponent<CreatCube>().enabled = false;

		creatObj.SetActive(false);

		Animator anim = _select.GetComponent<Animator>();

		anim.Play("_open");
	}

	public void Toggle_Save(bool ist)
	{
		if(click)
			AudioSource.PlayClipAtPoint(click, Vector3.zero);
		else Debug.LogError("_ERROR_NO_Click_Effect_");

		// True shows the timer on start; false shows the score.
		isTime = ist;
	}

	public void Toggle_Diffcutlty(float r)
	{
		if(click)
			AudioSource.PlayClipAtPoint(click, Vector3.zero);
		else Debug.LogError("_ERROR_NO_Click_Effect_");

		// CreatCube.Start clamps this between 0.5 and a platform maximum.
		creatObj.GetComponent<CreatCube>().maxRange = r;
	}

	public void Button_Sure()
	{
		if(click)
			AudioSource.PlayClipAtPoint(click, Vector3.zero);
		else Debug.LogError("_ERROR_NO_Click_Effect_");

		//Check if need to show the time or score
		if(isTime)
		{
			score.SetActive(false);

			showScore.enabled = false;

			showTime.enabled = true;
		}
		else
		{
			score.SetActive(true);

			showTime.enabled = false;

			showScore.transform.localScale = Vector3.one;
		}
		//Enable the script need to work
		pauseui.enabled = true;

		mouseselect.enabled = true;
		//active the game
		creatObj.SetActive(true);

		// Start runs only once the object is active and the component enabled, so the cube is
		// built from here.
		creatObj.GetComponent<CreatCube>().enabled = true;

		Animator anim = _select.GetComponent<Animator>();
		//Play animation to close part of option.
		anim.Play("_close");
	}
}
