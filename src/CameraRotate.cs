/*
 * Orbits this camera in 90-degree steps around rotateCenter and re-aims it at the center every
 * frame. A left-button press and release are stored as start and end screen points. An arrow key
 * or a long enough swipe then picks at most one turn per frame. Both points are cleared after a
 * turn so the same swipe cannot fire again.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour
{
    public GameObject rotateCenter;
    public float rotateSpeed = 100;
    /// <summary>
    /// Minimum travel in pixels along a swipe's main axis, used for vertical swipes as well as
    /// horizontal ones.
    /// </summary>
    public float xMistake = 50;
    public float yMistake = 100;
    Vector3 sPosition = Vector3.zero;
    Vector3 ePosition = Vector3.zero;

    void Update()
    {
        // While the button is held both points are equal, so a swipe only counts after release.
        if (Input.GetMouseButtonDown(0))
        {
            sPosition = Input.mousePosition;
            ePosition = sPosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            ePosition = Input.mousePosition;
        }

        transform.LookAt(rotateCenter.transform);

        // Example: press at (100,100) and release at (180,130) give dx 80 >= 50 and |dy| 30 < 100,
        // so this first branch turns about Vector3.up.
        if(Input.GetKeyDown(KeyCode.RightArrow) || (ePosition.x - sPosition.x >= xMistake && Mathf.Abs(ePosition.y - sPosition.y) < yMistake))
        {
            transform.RotateAround(rotateCenter.transform.position, Vector3.up, 90);
            sPosition = ePosition = Vector3.zero;
        }else if(Input.GetKeyDown(KeyCode.LeftArrow) || (ePosition.x - sPosition.x <= -xMistake) && Mathf.Abs(ePosition.y - sPosition.y) < yMistake)
        {
            transform.RotateAround(rotateCenter.transform.position, -Vector3.up, 90);
            sPosition = ePosition = Vector3.zero;

        }
        else if (Input.GetKeyDown(KeyCode.UpArrow) || (ePosition.y - sPosition.y >= xMistake && Mathf.Abs(ePosition.x - sPosition.x) < yMistake))
        {
            transform.RotateAround(rotateCenter.transform.position, Vector3.right, 90);
            sPosition = ePosition = Vector3.zero;

        }
        else if (Input.GetKeyDown(KeyCode.DownArrow) || (ePosition.y - sPosition.y <= -xMistake && Mathf.Abs(ePosition.x - sPosition.x) < yMistake))
        {
            transform.RotateAround(rotateCenter.transform.position, -Vector3.right, 90);
            sPosition = ePosition = Vector3.zero;
        }
    }
}
