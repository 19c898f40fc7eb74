/*
 * Each frame, casts six 2-unit rays from this object's position along the world axes and records
 * each hit in the matching public flag. When all six hit, it deactivates the object holding the
 * first BoxCollider found by GetComponentInChildren, and it reactivates that object otherwise.
 */
using UnityEngine;

// 六个方向都被遮挡时隐藏子物体
public class SetActive:MonoBehaviour{
	public bool left;
	public bool right;
	public bool up;
	public bool down;
	public bool forward;
	public bool back;
	private GameObject children;

	void Start()
	{
		children = GetComponentInChildren<BoxCollider> ().gameObject;
	}

	void Update()
	{
		if (Physics.Raycast (transform.position, Vector3.up, 2))
		{
			up = true;
		}
		else
		{
			up = false;
		}
		if (Physics.Raycast (transform.position, Vector3.down, 2))
		{
			down = true;
		}
		else
		{
			down = false;
		}
		if (Physics.Raycast (transform.position, Vector3.left, 2))
		{
			left = true;
		}
		else
		{
			left = false;
		}
		if (Physics.Raycast (transform.position, Vector3.right, 2))
		{
			right = true;
		}
		else
		{
			right = false;
		}
		if (Physics.Raycast (transform.position, Vector3.forward, 2))
		{
			forward = true;
		}
		else
		{
			forward = false;
		}
		if (Physics.Raycast (transform.position, Vector3.back, 2))
		{
			back = true;
		}
		else
		{
			back = false;
		}
		if (children)
		{
			if (up&&down&&left&&right&&forward&&back)
				children.SetActive(false);
			else
				children.SetActive(true);
		}
	}
}
