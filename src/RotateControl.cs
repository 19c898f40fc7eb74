/*
 * Turns this object in one of two modes chosen by isFreedom. In fixed mode, a swipe, a right-mouse
 * drag or an arrow key sets a target rotation deg degrees about a world axis. Update slerps toward
 * that target and takes no new input until it is within stopAngle; isRotateReset sends the target
 * back to identity. In free mode the object follows right-mouse or single-finger movement
 * directly. Each frame SpeedChange reads both speeds from the sliders, CheckSlide turns press and
 * release positions into swipe distances, and CheckDirection turns arrow keys into one-shot
 * direction flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotateControl : MonoBehaviour {
    [HideInInspector]
    public bool hasMusic = true;
    public Slider fixedModeSlider, freeModeSlider; // 滑动条
    public AudioClip slideEffect; // 滑屏音效
    [HideInInspector]
    public float value; // 无效果，给最大值赋默认值
    [HideInInspector]
    public bool isFreedom, isRotateReset; // 是否自由模式
    public float speed = 10.0f; // 旋转速度
    [HideInInspector]
    private bool isMoving; // 判定摄像机是否在快速旋转到指定方向
    private float stopAngle = 1.0f;
    /// <summary>
    /// x is the minimum swipe length along the main axis and y the largest allowed drift across it,
    /// in screen pixels; Awake doubles both on mobile.
    /// </summary>
    public Vector2 mistake = new Vector2(50, 100); // 触屏灵敏动
    [HideInInspector]
    public float deg = 90; // 旋转的角度
    private float freeRotateSpeed = 1.0f; // 旋转速度
    private bool isLeft, isRight, isUp, isDown; // 是否处于指定方向
    private Vector2 sPosition = Vector2.zero; // 鼠标响应起始坐标
    private Vector2 ePosition = Vector2.zero; // 鼠标响应终止坐标
    private float slideDistanceX, slideDistanceY; // 鼠标响应距离
    private Quaternion rot = Quaternion.identity; // 记录坐标
    private Quaternion saveRot = Quaternion.identity; // 转化 + 还原

    void Awake() {
        if(Application.isMobilePlatform) {
            // Done in Awake so that Start makes the doubled values positive.
            mistake.x *= 2;
            mistake.y *= 2;
        }
    }

    // Use this for initialization
    void Start() {
        //  取绝对值
        mistake.x = Mathf.Abs(mistake.x);
        mistake.y = Mathf.Abs(mistake.y);

        // slider设定
        fixedModeSlider.minValue = 8;
        // Start writes the slider's range and value itself, replacing any Inspector settings for
        // them.
        fixedModeSlider.maxValue = 30;
        fixedModeSlider.value = GetValue();


        // SpeedChange reassigns speed from the slider every frame, so this check only covers the
        // time before the first Update.
        if(speed < 8 || speed > 30) {
            speed = 8;
            Debug.Log("_Speed_AUTO_Reset_");
        }
    }

    void Update() {
        SpeedChange();   // 速度改变
        CheckSlide();      // 滑动响应
        CheckDirection(); // 指定方向
        // 重置摄像机位置
        if(isRotateReset) {
            // One-shot: the flag sets the target to identity and clears itself in the same frame,
            // and the slerp below does the turning.
            if(rot != Quaternion.identity) {
                rot = Quaternion.identity;
            }
            isRotateReset = !isRotateReset;
        }

        if(!isFreedom) { // 立体模式
            // A slerp with t = deltaTime * speed covers a fixed share of the remaining angle each
            // frame, e.g. about a sixth at speed 10 and 60 fps, so the turn slows near the target.
            // New input is read only once within stopAngle, 1 degree.
            if(Quaternion.Angle(transform.rotation, rot) > stopAngle || isMoving) {
                // 慢慢旋转
                isMoving = true;
                transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * speed);
            }
            else if(!isMoving) {
                // Snapping removes the last fraction of a degree, so each new target is built from
                // an exact rotation.
                transform.rotation = rot;
                // Example on desktop with mistake (50, 100): a swipe 80 up and 30 sideways counts
                // as up, while a diagonal of 150 by 150 fails both drift limits and is ignored.
                if((slideDistanceY >= mistake.x && Mathf.Abs(slideDistanceX) < mistake.y) || isUp) { //判定向上   
										if (slideEffect && hasMusic)
										{
                        AudioSource.PlayClipAtPoint(slideEffect, Vector3.zero);
                    }
                    // The target is found by turning the transform, reading the result into rot,
                    // and restoring it, so the visible turn is left to the slerp.
                    saveRot = transform.rotation;
                    transform.RotateAround(transform.position, Vector3.left, deg);
                    rot = transform.rotation;
                    transform.rotation = saveRot;
                    // Clearing the positions zeroes the swipe distances from the next CheckSlide
                    // on, so one swipe gives one turn; the direction flags are cleared for the
                    // same reason.
                    sPosition = ePosition = Vector3.zero;
                    isDown = isLeft = isRight = isUp = false;
                }
                else if((slideDistanceY <= -mistake.x && Mathf.Abs(slideDistanceX) < mistake.y) || isDown) { //判定向下
                    if(slideEffect && hasMusic) {
                        AudioSource.PlayClipAtPoint(slideEffect, Vector3.zero);
                    }
                    saveRot = transform.rotation;
                    transform.RotateAround(transform.position, Vector3.right, deg);//沿着自身右轴转动+deg（度）保存
                    rot = transform.rotation;
                    transform.rotation = saveRot;
                    sPosition = ePosition = Vector3.zero;
                    isDown = isLeft = isRight = isUp = false;
                }
                else if((slideDistanceX <= -mistake.x && Mathf.Abs(slideDistanceY) < mistake.y) || isLeft) { //判定向左
										if (slideEffect && hasMusic)
										{
                        AudioSource.PlayClipAtPoint(slideEffect, Vector3.zero);
                    }
                    saveRot = transform.rotation;
                    transform.RotateAround(transform.position, Vector3.up, deg);
                    rot = transform.rotation;
                    transform.rotation = saveRot;
                    sPosition = ePosition = Vector3.zero;
                    isDown = isLeft = isRight = isUp = false;
                }
                else if((slideDistanceX >= mistake.x && Mathf.Abs(slideDistanceY) < mistake.y) || isRight) { // 判定向右
										if (slideEffect && hasMusic)
										{
                        AudioSource.PlayClipAtPoint(slideEffect, Vector3.zero);
                    }
                    saveRot = transform.rotation;
                    transform.RotateAround(transform.position, Vector3.down, deg);
                    rot = transform.rotation;
                    transform.rotation = saveRot;
                    sPosition = ePosition = Vector3.zero;
                    isDown = isLeft = isRight = isUp = false;
                }
            }
            isMoving = false;
        }
        else {
            if(Application.isMobilePlatform) {
                InputFingerAxis();
			}	
			else {
				InputMouseAxis();
			}
        }
    }
    // 单指响应
    void InputFingerAxis() {
        if(Input.touchCount > 0) {
            if(Input.GetTouch(0).phase == TouchPhase.Moved) {
                // Horizontal finger movement turns about the world Y axis and vertical movement
                // about world X, scaled by freeRotateSpeed from the free-mode slider.
                if(Input.GetTouch(0).deltaPosition.x != 0) {
                    transform.Rotate(new Vector3(0, -Input.GetTouch(0).deltaPosition.x * freeRotateSpeed, 0), Space.World);
                }
                if(Input.GetTouch(0).deltaPosition.y != 0) {
                    transform.Rotate(new Vector3(-Input.GetTouch(0).deltaPosition.y * freeRotateSpeed, 0, 0), Space.World);
                }
            }
        }
    }

	void InputMouseAxis() {
		// Acts only while the right button is held; the same button makes swipes in fixed mode.
		if(Input.GetMouseButton(1)) {
			if(Input.GetAxis("Mouse X") != 0) {
				transform.Rotate(new Vector3(0, -Input.GetAxis("Mouse X") * freeRotateSpeed, 0), Space.World);
			}
			if(Input.GetAxis("Mouse Y") != 0) {
				transform.Rotate(new Vector3(-Input.GetAxis("Mouse Y") * freeRotateSpeed, 0, 0), Space.World);
			}
		}
	}
	
    // 判定方向
    void CheckDirection() {
        // Only one key per frame is taken, in up, down, left, right order, and it clears the other
        // three flags.
        if(Input.GetKeyDown(KeyCode.UpArrow)) {
            isUp = true;
            isDown = isLeft = isRight = !isUp;
        }
        else if(Input.GetKeyDown(KeyCode.DownArrow)) {
            isDown = true;
            isUp = isLeft = isRight = !isDown;
        }
        else if(Input.GetKeyDown(KeyCode.LeftArrow)) {
            isLeft = true;
            isRight = isUp = isDown = !isLeft;
        }
        else if(Input.GetKeyDown(KeyCode.RightArrow)) {
            isRight = true;
            isLeft = isUp = isDown = !isRight;
        }
    }

    // 触屏判定向上滑动距离
    void CheckSlide() {
        // Distances come from the positions left by the previous frame, so a release is acted on
        // one frame after it happens.
        slideDistanceX = ePosition.x - sPosition.x;
        slideDistanceY = ePosition.y - sPosition.y;
        if(!Application.isMobilePlatform) {
            // A press sets both ends to the same point, keeping the distance at zero until
            // release.
            if(Input.GetMouseButtonDown(1)) {
                sPosition = Input.mousePosition;
                ePosition = sPosition;
            }
            if(Input.GetMouseButtonUp(1)) {
                ePosition = Input.mousePosition;
            }
        }
        else {
            if(Input.touchCount > 0) {
                if(Input.GetTouch(0).phase == TouchPhase.Began) {
                    sPosition = Input.GetTouch(0).position;
                    ePosition = sPosition;
                }
                if(Input.GetTouch(0).phase == TouchPhase.Ended) {
                    ePosition = Input.GetTouch(0).position;
                }
            }
        }
    }
    // 速度调节
    void SpeedChange() {
        // The sliders are read every frame, so moving one changes speed at once; a missing slider
        // logs an error each frame and keeps the last speed.
        if(fixedModeSlider) {
            speed = fixedModeSlider.value;
        }
        else {
            Debug.LogError("_ERROR_No_Select_SpeedSlider_");
        }
        if(freeModeSlider) {
            freeRotateSpeed = freeModeSlider.value;
        }
        else {
            Debug.LogError("_ERROR_No_Select_FREEDOMMODESLIDER_");
        }
    }

    public float GetValue() {
        // Returns value when it lies inside the fixed slider's 8 to 30 range; left at 0, it falls
        // outside, so the slider starts at 8.
        if(value >= fixedModeSlider.minValue && value <= fixedModeSlider.maxValue) {
            return value;
        }
        Debug.LogWarning("NO_Efficacious_Slider_Value");
        return fixedModeSlider.minValue;
    }
}
