/*
 * Turns this object 90 degrees about the world up or right axis on arrow keys or left-button
 * swipes, animates the turn over several frames and then snaps to the exact end rotation. Each
 * frame Update records swipe points and sets a direction flag. When no turn is running, it stores
 * the target rotation, axis and signed speed and starts one. UpdateRotate advances the turn until
 * the accumulated angle passes 90, and EndRotate clears the flags and swipe points. bIsStart
 * guards the whole cycle, so only one turn runs at a time.
 */
using UnityEngine;

public class RotateControlRot : MonoBehaviour
{
    private float nowLeftAngle;    //当前左右朝向的角度. 
    private float nowForwardAngle; //当前前后朝向的角度.
    public float smooth = 500;
    bool isLeft;
    bool isRight;
    bool isUp;
    bool isDown;
    public float xMistake = 50;
    public float yMistake = 100;
    Vector3 sPosition = Vector3.zero;
    Vector3 ePosition = Vector3.zero;

    Vector3 axis;
    Quaternion targetQuaternion;
    bool bIsStart;
    /// <summary>
    /// Degrees turned so far in the current turn; its sign follows smooth.
    /// </summary>
    float lerp;

    void Start()
    {
        // Signs are normalized here, and each direction later sets the sign of smooth itself.
        xMistake = Mathf.Abs(xMistake);
        yMistake = Mathf.Abs(yMistake);
        smooth = Mathf.Abs(smooth);

        axis = Vector3.up;
        bIsStart = false;
        lerp = 0;
    }

    void Update()
    {

        CheckSlide();

        CheckDirection();
        if (isRight && !bIsStart)
        {
            nowForwardAngle -= 90;
            // Premultiplying applies the step about the world axis, matching the Space.World steps
            // in UpdateRotate, so the final snap lands where the animation ends.
            targetQuaternion = Quaternion.Euler(0, -90, 0) * transform.rotation;
            smooth = -Mathf.Abs(smooth);
            axis = Vector3.up;
            StarRotate();
        }
        else if (isLeft && !bIsStart)
        {
            nowForwardAngle += 90;
            targetQuaternion = Quaternion.Euler(0, 90, 0) * transform.rotation;
            smooth = Mathf.Abs(smooth);
            axis = Vector3.up;
            StarRotate();
        }
        else if (isUp && !bIsStart)
        {
            nowLeftAngle -= 90;
            targetQuaternion = Quaternion.Euler(-90, 0, 0) * transform.rotation;
            smooth = -Mathf.Abs(smooth);
            axis = Vector3.right;
            StarRotate();
        }
        else if (isDown && !bIsStart)
        {
            nowLeftAngle += 90;
            targetQuaternion = Quaternion.Euler(90, 0, 0) * transform.rotation;
            smooth = Mathf.Abs(smooth);
            axis = Vector3.right;
            StarRotate();
        }

        if (bIsStart)
        {
            UpdateRotate();
        }
    }

    /// <summary>
    /// Sets at most one flag per call. Flags are cleared only in EndRotate, so a key pressed during
    /// a turn is dropped when that turn ends.
    /// </summary>
    void CheckDirection()
    {
        if ((ePosition.x - sPosition.x >= xMistake && Mathf.Abs(ePosition.y - sPosition.y) < yMistake) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            isRight = true;
        }
        else if ((ePosition.x - sPosition.x <= -xMistake && Mathf.Abs(ePosition.y - sPosition.y) < yMistake) || Input.GetKeyDown(KeyCode.LeftArrow))
        {
            isLeft = true;
        }
        else if ((ePosition.y - sPosition.y >= xMistake && Mathf.Abs(ePosition.x - sPosition.x) < yMistake) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            isUp = true;
        }
        else if ((ePosition.y - sPosition.y <= -xMistake && Mathf.Abs(ePosition.x - sPosition.x) < yMistake) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            isDown = true;
        }
    }

    void CheckSlide()
    {
        // A new press is not recorded during a turn, so swipes made mid-turn are dropped, even when
        // released after the turn has cleared the start point.
        if (Input.GetMouseButtonDown(0) && !bIsStart)
        {
            sPosition = Input.mousePosition;
            ePosition = sPosition;
        }

        // A release with no recorded press leaves both points at zero, so CheckDirection sees no
        // swipe.
        if (Input.GetMouseButtonUp(0) && sPosition != Vector3.zero)
        {
            ePosition = Input.mousePosition;
        }
    }

    void StarRotate()
    {
        bIsStart = true;
        lerp = 0;
    }

    void UpdateRotate()
    {
        // Example: smooth 500 at 60 frames per second adds about 8.3 degrees a frame, so the 11th
        // frame passes 90 at about 91.7 and the snap removes the overshoot.
        lerp += Time.deltaTime * smooth;
        transform.Rotate(axis, Time.deltaTime * smooth, Space.World);
        if (lerp > 90 || lerp < -90)
        {
            transform.rotation = targetQuaternion;
            EndRotate();
        }
    }

    void EndRotate()
    {
        bIsStart = false;
        lerp = 0;
        isRight = isUp = isLeft = isDown = false;

        sPosition = ePosition = Vector3.zero;
    }
}
