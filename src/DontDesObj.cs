/*
 * Creates the BGM object once per run, guarded by a static flag, and keeps it through scene loads
 * with DontDestroyOnLoad.
 */
using UnityEngine;

public class DontDesObj : MonoBehaviour {

    public GameObject BGM;

    [HideInInspector]
    public bool isMute;

    private GameObject clone;

    /// <summary>
    /// Static, so it stays set when the scene reloads and a new instance of this script starts.
    /// </summary>
    private static bool isHaveMusicBk = false;

	// Use this for initialization
	void Start () {

        if (!isHaveMusicBk)
        {
            clone = Instantiate(BGM, transform.position, transform.rotation) as GameObject;

            isHaveMusicBk = true;

            DontDestroyOnLoad(clone);
        }
	}
}
