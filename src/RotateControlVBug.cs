/*
 * Keeps two quarter-turn angles for this object: one is changed by right and left input, the other
 * by up and down input, and each is wrapped into 0 to 360. Each frame Update records a left-button
 * swipe and applies at most one arrow key or swipe. It then eases localRotation toward an Euler
 * rotation built from both angles. The up-down angle goes on the z axis when the left-right angle
 * is 90 or 270 and on the x axis otherwise. Swipe points are cleared after each accepted input so
 * one swipe counts once.
 */
using UnityEngine;

public class RotateControlVBug : MonoBehaviour {
    private float nowLeftAngle;    //当前左右朝向的角度. 
    private float nowForwardAngle; //当前前后朝向的角度.
	/// <summary>
	/// Slerp factor per second: 10 at 60 frames per second covers about a sixth of the remaining
	/// angle each frame, and Slerp clamps the factor at 1.
	/// </summary>
	public float smooth = 10;
	public bool isLeft;
	public bool isRight;
	public bool isUp;
	public bool isDown;
	public float xMistake = 50;
	public float yMistake = 100;
    /// <summary>
    /// Sign of the next left-right step, set again in each horizontal branch from nowForwardAngle.
    /// </summary>
    int upDirection = 1;
    int forwardDirection = 1;
    Vector3 sPosition = Vector3.zero;
    Vector3 ePosition = Vector3.zero;
    /// <summary>
    /// Copy of localRotation refreshed each frame and shown in the inspector.
    /// </summary>
    public Quaternion test;
	void Start () {
		xMistake = Mathf.Abs(xMistake);
		yMistake = Mathf.Abs(yMistake);
	}
	void Update()
	{
     
		test = transform.localRotation;
		
		if(Input.GetMouseButtonDown(0))
		{
			sPosition = Input.mousePosition;
			ePosition = sPosition;
		}

		if(Input.GetMouseButtonUp(0))
		{
			ePosition = Input.mousePosition;
		}

		if(Input.GetKeyDown(KeyCode.RightArrow) || (ePosition.x - sPosition.x >= xMistake && Mathf.Abs(ePosition.y - sPosition.y) < yMistake))
		{
            isRight = true;
            // Leaves exactly one flag set. A right turn adds 90 only while nowForwardAngle is
            // exactly 180 and subtracts 90 otherwise; the left branch does the reverse.
            isLeft = isUp = isDown = !isRight;

            //水平方向位置为重置之后，旋转方向即为正向.
            if (nowForwardAngle == 180)
            {
                upDirection = 1;
            }else
            {
                upDirection = -1;
            }
            //累加水平方向的旋转角度.
          
            nowLeftAngle += (upDirection * 90);
            
            //当旋转角度超过360度之后，回归到正常角度.
            if (nowLeftAngle >= 360)
            {
                // Example: 270 plus 90 gives 360, stored as 0.
                nowLeftAngle = nowLeftAngle - 360;
            }else if(nowLeftAngle < 0)
            {
                // Example: 0 minus 90 gives -90, stored as 270.
                nowLeftAngle = nowLeftAngle + 360;
            }

			sPosition = ePosition = Vector3.zero;
		}else if(Input.GetKeyDown(KeyCode.LeftArrow) || (ePosition.x - sPosition.x <= -xMistake) && Mathf.Abs(ePosition.y - sPosition.y) < yMistake)
		{
            isLeft = true;
            isRight = isUp = isDown = !isLeft;

            //水平方向位置为重置之后，旋转方向即为反向.
            if (nowForwardAngle == 180)
            {
                upDirection = -1;
            }else
            {
                upDirection = 1;
            }

            //累加水平方向的旋转角度.
            nowLeftAngle += (upDirection * 90);

            //当旋转角度超过360度之后，回归到正常角度.
            if (nowLeftAngle >= 360)
            {
                nowLeftAngle = nowLeftAngle - 360;
            }else if(nowLeftAngle < 0)
            {
                nowLeftAngle = nowLeftAngle + 360;
            }
            sPosition = ePosition = Vector3.zero;
		}else if(Input.GetKeyDown(KeyCode.UpArrow) || (ePosition.y - sPosition.y >= xMistake && Mathf.Abs(ePosition.x - sPosition.x) < yMistake))
		{
            isUp = true;
            isLeft = isRight = isDown = !isUp;

            // Up always lowers the up-down angle by 90, and down always raises it.
            forwardDirection = -1;

            //累加垂直方向的旋转角度.
            nowForwardAngle += (forwardDirection * 90);

            //当旋转角度超过360度之后，回归到正常角度.
            if (nowForwardAngle >= 360)
            {
                nowForwardAngle = nowForwardAngle - 360;
            }else if(nowForwardAngle < 0)
            {
                nowForwardAngle = nowForwardAngle + 360;
            }
            sPosition = ePosition = Vector3.zero;
		}else if(Input.GetKeyDown(KeyCode.DownArrow) || (ePosition.y - sPosition.y <= -xMistake && Mathf.Abs(ePosition.x - sPosition.x) < yMistake))
		{
            isDown = true;
            isLeft = isRight = isUp = !isDown;

            forwardDirection = 1;

            //累加垂直方向的旋转角度.
            nowForwardAngle += (forwardDirection * 90);

            //当旋转角度超过360度之后，回归到正常角度.
            if (nowForwardAngle >= 360)
            {
                nowForwardAngle = nowForwardAngle - 360;
            }else if(nowForwardAngle < 0)
            {
                nowForwardAngle = nowForwardAngle + 360;
            }
            sPosition = ePosition = Vector3.zero;
		}

        // Exact comparisons hold because both angles only ever take multiples of 90.
        if (nowLeftAngle == 270)
        {
            // Example: nowLeftAngle 270 and nowForwardAngle 90 give a target of Euler(0, 270,
            // -90).
            transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(0, nowLeftAngle, -nowForwardAngle), Time.deltaTime * smooth);
        }
        else if (nowLeftAngle == 90)
        {
            transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(0, nowLeftAngle, nowForwardAngle), Time.deltaTime * smooth);
        }
        else if (nowLeftAngle == 180)
        {
            transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(-nowForwardAngle, nowLeftAngle, 0), Time.deltaTime * smooth);
        }
        else
        {
            transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(nowForwardAngle, nowLeftAngle, 0), Time.deltaTime * smooth);
        }

        Debug.Log("nowLeftAngle = " + nowLeftAngle + "  nowForwardAngle = " + nowForwardAngle);
    }

}
