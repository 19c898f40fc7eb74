/*
 * Defines five item identifiers numbered from zero, plus an empty component.
 */
using UnityEngine;

[System.Serializable]
public enum PropID
{
	timer = 0,
	click,
	bomb,
	bigBang,
	doubleScore,
}

public class Test : MonoBehaviour
{	

}
