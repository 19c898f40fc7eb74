/*
 * Shows a background sprite picked at random from bgs when the object starts, or defaultSprite
 * when bgs is empty, on this object's SpriteRenderer.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackGround : MonoBehaviour {

    public Sprite defaultSprite;

    public List<Sprite> bgs;

    [HideInInspector]
    public Sprite backGround;

    void Start () {

        if (bgs.Count > 0)
        {
            int random = Random.Range(0, bgs.Count);
            backGround = bgs[random];
        }
        else
        {
            backGround = defaultSprite;
        }

        gameObject.GetComponent<SpriteRenderer>().sprite = backGround;
	}
	
}
