/*
 * Lets the player pick cubes by tapping or clicking, and removes a pair when both cubes have the
 * same material color. Update runs the same steps in order each frame. It counts down the combo
 * window, shows the current pick's color in a UI image, and records where a press began. On
 * release it raycasts to pick a cube, cancel a pick or apply a prop. Picks alternate between
 * startHitObj and endHitObj by the parity of hitTimer. When both are set, a color match destroys
 * the pair with particles and advances the combo, and a mismatch keeps the second cube as the new
 * first pick.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseSelete : MonoBehaviour {
    /// <summary>
    /// 提示信息
    /// </summary>
	public Text text_tip;
    /// <summary>
    /// 未选择物体
    /// </summary>
	public Color noSelete;
    /// <summary>
    /// 当前选择物体
    /// </summary>
	public Image nowSeleteColor;
    /// <summary>
    /// 引用粒子
    /// </summary>
	public GameObject bombParticle;
    /// <summary>
    /// 是否正处于连击
    /// </summary>
    [HideInInspector]
    public bool isKeepingDoubleHit;
    /// <summary>
    /// 是否准备开始连击音效
    /// </summary>
    [HideInInspector]
    public bool isReadyPlay;

    /// <summary>
    /// 连击时长
    /// </summary>
	private float doubleHitTimer= 1;
    /// <summary>
    /// Length in seconds of the combo window that Update loads into doubleHitTimer when a combo
    /// starts or is extended.
    /// </summary>
    public float levelMaxTime = 10;
    public Vector3 scale = new Vector3(0.1f, 0.1f, 0.1f);
    /// <summary>
    /// Largest pointer travel, in screen pixels, between press and release that still counts as a
    /// tap; Start doubles it to 20 on mobile, so a release 15 pixels from its press picks on a
    /// phone but is ignored on desktop.
    /// </summary>
    private float mistake= 10;
    bool isResetTimer;
    /// <summary>
    /// 判断是否对物体进行加分操作
    /// </summary>
    [HideInInspector]
    public bool isAdded;
    /// <summary>
    /// 判断是否播放声音
    /// </summary>
    [HideInInspector]
    public bool hasMusic = true;

    Vector2 beganPosition= Vector2.zero, endPosition= Vector2.zero;
	RaycastHit hit;
	Color 	  seleteColor;
	/// <summary>
	/// creatObj is found once in Start and supplies the CreatCube list and counters; startHitObj
	/// and endHitObj hold the first and second picks, and a filled pair is resolved at the end of
	/// the same Update.
	/// </summary>
	GameObject creatObj, startHitObj, endHitObj;

    /// <summary>
    /// 连击次数
    /// </summary>
	[HideInInspector]
	public int doubleHitLevel;
    /// <summary>
    /// Alternates 1, 0, 1, 0 with each accepted click: 1 fills startHitObj, and 0 fills endHitObj
    /// or cancels both picks when the first cube is clicked again.
    /// </summary>
    int hitTimer;
    private float startLevelTime;
	// Use this for initialization
	void Start () {
		if (Application.isMobilePlatform) {
			mistake *= 2;
		}
		// Update dereferences creatObj whenever a pair matches or a prop finishes, so an object
		// tagged CreatObj carrying CreatCube must exist when the scene starts.
		creatObj = GameObject.FindGameObjectWithTag ("CreatObj");
	}
	
	// Update is called once per frame
	void Update () {
		// 向下计时
        if (isKeepingDoubleHit) {
            // The window restarts at levelMaxTime only once per match, because isResetTimer is
            // cleared each time a matching pair keeps the combo going or the window runs out.
            if(!isResetTimer) {
                doubleHitTimer= levelMaxTime;
                isResetTimer= true;
            }

            // 判断是否连续击打计时
            doubleHitTimer-= Time.deltaTime;
            // When the window expires the combo ends, and the level goes back to 0, which lets the
            // next match start a new combo with a full window.
            if (doubleHitTimer < 0) {
                isKeepingDoubleHit= false;
                isResetTimer= false;
                doubleHitLevel = 0;
                doubleHitTimer = 1;
            }
        }

		// The swatch prefers the first pick's color and falls back to the second; with no pick it
		// returns to noSelete.
		if (startHitObj == null && endHitObj == null){
            //未创建下一个方块使颜色恢复未选择
            if (nowSeleteColor) {
                nowSeleteColor.color = noSelete;
            }
        } else if(startHitObj || endHitObj) {
            if (startHitObj) {
                seleteColor= startHitObj.GetComponent<Renderer>().material.color;
                seleteColor.a= 255;
                if (nowSeleteColor) {
                    nowSeleteColor.color = seleteColor;
                }
            }else if (endHitObj) {
                seleteColor= endHitObj.GetComponent<Renderer>().material.color;
                seleteColor.a= 255;
                if (nowSeleteColor) {
                    nowSeleteColor.color = seleteColor;
                }
            }
        }

        //判断移动端开始触摸时机向量
        if (Application.isMobilePlatform) {
            if (Input.touchCount > 0) {
                Touch t = Input.GetTouch(0);
                if (t.phase == TouchPhase.Began) {
                    beganPosition = Input.GetTouch(0).position;
                }
            }
        } else {
            if (Input.GetMouseButtonDown (0)) {
                beganPosition = Input.mousePosition;
            }
        }

		// 判断开始点击
		if (Input.GetMouseButtonUp(0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
            if (Application.isMobilePlatform) {
                //判断移动端释放触摸时机向量
                Touch t = Input.GetTouch (0);
                endPosition = t.position;
            } else {
                endPosition = Input.mousePosition;
            }
            Vector2 distenceVec = endPosition - beganPosition;
            // Only a short press counts as a click, so a press that moves at least mistake pixels
            // before release picks nothing.
            if (Mathf.Abs(distenceVec.magnitude) < mistake) {
                // The ray reaches 30 units, and hits tagged Wall are skipped without touching
                // hitTimer.
                if (Physics.Raycast (ray, out hit, 30)) {
                    if (hit.collider.tag.CompareTo ("Wall") != 0) {
                        float distance = Vector3.Distance (hit.collider.gameObject.transform.position, transform.position);

                        // The hit object's distance from this object is compared with this
                        // object's z plus 0.5; with z at 8, a cube 9 units away shows the tip, is
                        // not picked, and hitTimer does not advance.
                        if (distance > (transform.position.z + 0.5f)) {
                            text_tip.gameObject.SetActive(true);
                            text_tip.text = "过于遥远无法点击！";
                        } else {
                            text_tip.gameObject.SetActive(false);
                           // Prefix increment then modulo: from 0 this gives 1, from 1 it gives 0,
                           // and from -1, left by a prop click, it gives 0.
                           hitTimer= ++hitTimer % 2;
                            
                            // 判断是否碰撞的是方块
                            if (hit.collider.tag == "Cube") {
                                if (hitTimer== 0) {
                                    if (hit.collider.gameObject != startHitObj) {
                                        // A picked cube is marked by growing by scale and glowing
                                        // red through its emission color; the cancel and mismatch
                                        // branches undo this by setting scale back to 1 and
                                        // emission to black.
                                        hit.collider.gameObject.transform.localScale += scale;
                                        hit.collider.gameObject.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.red);
                                        endHitObj = hit.collider.gameObject;
                                    } else {
                                        startHitObj.transform.localScale = new Vector3(1, 1, 1);
                                        startHitObj.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.black);
                                        endHitObj = null;
                                        startHitObj = null;
                                    }
                                } else {
                                    // Clicking the cube that is already endHitObj on an odd step
                                    // changes nothing, so one cube never fills both slots.
                                    if (hit.collider.gameObject != endHitObj) {
                                        hit.collider.gameObject.transform.localScale += scale;
                                        hit.collider.gameObject.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.red);
                                        startHitObj = hit.collider.gameObject;
                                    }
                                }
                                // 判断是否碰撞的是道具
                            } else if (hit.collider.tag == "Prop") {
                                // Undoes the toggle above so a prop click uses up no selection
                                // step: with hitTimer at 1 beforehand it ends at -1, and the next
                                // click still lands on the even branch as it would have.
                                hitTimer--;
                                Prop prop = hit.collider.gameObject.GetComponent<Prop>();
                                prop.Apply();
                                if (prop.isDone) {
                                    // A finished prop is taken out of CreatCube's cubes list
                                    // before it is destroyed, so the list does not keep it.
                                    creatObj.GetComponent<CreatCube> ().cubes.Remove(hit.collider.gameObject);
                                    Destroy (hit.collider.gameObject);
                                } else {
                                    Debug.LogWarning ("_WARNING_PROP_NOT_TURE_ID_");
                                }
                            }
                        }
                    }
                }
            }
		}

		// 判断交换和道具两种情况
		if (startHitObj && endHitObj) {
			// The two material colors must be exactly equal; any difference falls through to
			// reselection.
			if (startHitObj.GetComponent<Renderer> ().material.color == endHitObj.GetComponent<Renderer> ().material.color) {
                if (hasMusic) {
                    GetComponent<AudioSource>().Play();
                }

                isAdded = false;

                creatObj.GetComponent<CreatCube> ().cubes.Remove (startHitObj);
                creatObj.GetComponent<CreatCube> ().cubes.Remove (endHitObj);

				seleteColor = startHitObj.GetComponent<Renderer> ().material.color;
				seleteColor.a = 255;
                // 连击特效控制
                if (isKeepingDoubleHit) {
                    //设置标志物 并且在创建后还原
                    isReadyPlay = true;
                    isResetTimer = false;
                    // Inside a running combo each match raises doubleHitLevel by one, capped at 5:
                    // five matches after the opening one reach 5 and further ones keep it there.
                    if (doubleHitLevel < 5) {
                        doubleHitLevel++;
                    }else {
                        doubleHitLevel = 5;
                    }
                } else {
                    // A match outside a combo opens one at level 0, so the first match after the
                    // window lapses never adds to the level.
                    if (doubleHitLevel==0) {
                        isKeepingDoubleHit = true;
                    } else {
                        doubleHitLevel = 0;
                        isKeepingDoubleHit = false;
                    }
                }

                // 碰撞粒子效果
                    bombParticle.GetComponent<ParticleSystem> ().startColor = seleteColor;
                    GameObject creatPatical = Instantiate (bombParticle, startHitObj.transform.position, Quaternion.identity) as GameObject;
                    GameObject creatPatical2 =Instantiate (bombParticle, endHitObj.transform.position, Quaternion.identity) as GameObject;
                    // 产生的粒子做creatObj的子物体
                    creatPatical.transform.parent = creatPatical2.transform.parent = creatObj.transform;
                    // 摧毁方块
                    Destroy (startHitObj);
				    Destroy (endHitObj);
				// 摧毁影响
				Destroy (creatPatical, 1);
				Destroy (creatPatical2, 1);
				//（开启）摧毁方块时小方块增加
				creatObj.GetComponent<CreatCube> ().cubeSum -= 2;
				creatObj.GetComponent<CreatCube> ().baseCubeSum -= 2;
				// 初始化交换标记
				startHitObj = endHitObj = null;
			} else {
                    // 重选方块
                    startHitObj.transform.localScale = endHitObj.transform.localScale = new Vector3(1,1,1);
				startHitObj.GetComponent<Renderer> ().material.SetColor ("_EmissionColor", Color.black);
				// On a mismatch the first pick is released, and the second becomes the new first
				// pick, keeping its red glow and growing once more by scale.
				startHitObj = endHitObj;
                    startHitObj.transform.localScale+= scale;
                    endHitObj = null;
                    // hitTimer was 0 after the second click; raising it to 1 makes the next click
                    // fill endHitObj instead of replacing the new first pick.
                    hitTimer++;
			}
		}
	}
}
