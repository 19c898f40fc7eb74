/*
 * Builds a cube of coloured blocks around the origin whose size comes from maxRange, with some
 * positions swapped for prop or wall blocks. Start clamps the range by platform and mode, derives
 * the side length and block count, reserves random position indexes for props and walls, then
 * places every block in one nested loop. Normal blocks are coloured so the first half draw palette
 * colours and the second half reuse them. Each frame the camera eases to a distance set by the
 * side length, and destroyed blocks are pruned from cubes so cubeSum tracks what is left.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Colors
{
    public Color[] defaultColor;

    public Color[] dark;

    public Color[] autumnDream;

    public Color[] frechCountyside;

    public Color[] garden;

    /// <summary>
    /// Maps the saved colour mode 0 to 4 to a palette, and any other value falls back to
    /// defaultColor.
    /// </summary>
    public Color[] GetColor(int mode)
    {
        switch (mode)
        {
            case 0:
                return defaultColor;
            case 1:
                return dark;
            case 2:
                return autumnDream;
            case 3:
                return frechCountyside;
            case 4:
                return garden;
            default:
                return defaultColor;
        }
    }
}

public class CreatCube : MonoBehaviour {

    [HideInInspector]
    public bool needReset = true;
    public bool isChanllengeMode = false;
    public bool isZenMode = false;
    public float minTime = 30f;
    [HideInInspector]
    public int colorRange = 8;

    public GameObject cubePrefab;
    public GameObject wallCubePrefab;
    public List<GameObject> propPrefab;

    /// <summary>
    /// Half the span of the cube; block coordinates run from +maxRange to -maxRange in steps of 1.
    /// </summary>
    public float maxRange;

    public Colors allColor;

    public GameObject[] halos;

    [HideInInspector]
    public GameObject halo;

    [HideInInspector]
    public List<GameObject> cubes = new List<GameObject>();

    private List<Color> colorList = new List<Color>();

    private List<int> arrayList = new List<int>();

    private List<int> propPositionIndexs = new List<int>();

    private List<int> wallCubePosIndexs = new List<int>();

    private int nowColorIndex;
    [HideInInspector]
    public int propSum;
    [HideInInspector]
    public int wallSum;
	[HideInInspector]
    public int propRange;

    /// <summary>
    /// The number of normal blocks, meaning the total minus props and walls, which sets the colour
    /// half-way point.
    /// </summary>
    [HideInInspector]
    public float baseCubeSum = 0;

    [HideInInspector]
    public float cubeSum = 0;

    /// <summary>
    /// The number of blocks along one side.
    /// </summary>
    [HideInInspector]
    public float polyhedron;

    private float absNum;

	/// <summary>
	/// Counts normal blocks from -1, so the first one placed is 0.
	/// </summary>
	private int loopTimes = -1;

    /// <summary>
    /// Counts every block placed, matching the indexes reserved for props and walls.
    /// </summary>
    private int insTimer = -1;

    [HideInInspector]
    public bool hasHalo = false;
    [HideInInspector]
    public bool isCreated = false;

    /// <summary>
    /// Set when the block count is odd, so the centre position is left empty.
    /// </summary>
    private bool isOdd = false;

    [HideInInspector]
    public Color[] nowColor ;

    private Camera mainCamera;

    private Vector3 startPosition;

    void Awake()
    {
        int selectColor = PlayerPrefs.GetInt("colorMode");

        nowColor = allColor.GetColor(selectColor);

        //Check if user change the color mode.
        if (needReset)
            colorRange = 8;
    }

    void Start()
    {
        if (isChanllengeMode)
        {
            propRange = 4;

            // Prop count is 0 to 5; an odd count also adds 3 walls.
            propSum = Random.Range(0, 6);

            if ((propSum % 2) != 0)
                wallSum = 3;
        }

        isCreated = false;

        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        // Avoid too big range.ZenMode larger than AlwaysMode in largest range.
        if (Application.isMobilePlatform)
        {
            // Zen mode gets a larger upper limit than other modes, and mobile limits are smaller
            // than desktop ones.
            if (isZenMode)
            {
                if (maxRange > 3.5f)
                    maxRange = 3.5f;
                if (maxRange < 0.5f)
                    maxRange = 0.5f;
            }
            else
            {
                if (maxRange > 2.5f)
                    maxRange = 2.5f;
                if (maxRange < 0.5f)
                    maxRange = 0.5f;
            }
        }
        else
        {
            if (isZenMode)
            {
                if (maxRange > 5f)
                    maxRange = 5f;
                if (maxRange < 0.5f)
                    maxRange = 0.5f;
            }
            else
            {
                if (maxRange > 4.5f)
                    maxRange = 4.5f;
                if (maxRange < 0.5f)
                    maxRange = 0.5f;
            }
        }
        //Get the start position to define the visual angle.
        startPosition = mainCamera.transform.position;
        //Like maxRange = 1.5, polyhedron = 4, CubeSum = 64
        polyhedron = 3 + (maxRange - 1) / 0.5f;

        // The loop bounds come from this value, e.g. 1.5 gives positions 1.5, 0.5, -0.5 and -1.5.
        absNum = Mathf.Abs(maxRange);

        polyhedron = Mathf.Abs(polyhedron);

        // Sides of 3 or fewer use the first halo, and larger sides use the halo at side minus 3,
        // e.g. side 5 uses halos[2].
        if (polyhedron <= 3)
        {
            halo = GameObject.Instantiate(halos[0], Vector3.zero, Quaternion.identity) as GameObject;
        }
        else
            halo = GameObject.Instantiate(halos[(int)polyhedron - 3], Vector3.zero, Quaternion.identity) as GameObject;

        hasHalo = true;

        cubeSum = Mathf.Pow(polyhedron, 3);

        // e.g. maxRange 1 gives side 3 and 27 blocks, reduced to 26 with the centre skipped.
        if ((int)cubeSum % 2 != 0 && polyhedron >= 3)
        {
            isOdd = true;
            cubeSum--;
        }

        // e.g. 64 blocks with 3 props and 3 walls leave 58 normal blocks.
        baseCubeSum = cubeSum - propSum - wallSum;

        //Generate a series of integer from 0 to CubeSum
        for (int i = 0; i < cubeSum; i++)
        {
            arrayList.Add(i);
        }
        //Check every number, generate the correspond cube.
        for (int i = 0; i < propSum; i++)
        {
            // Each draw removes its index, so props and walls never share a position.
            int index = Random.Range(0, arrayList.Count);
            propPositionIndexs.Add(arrayList[index]);
            arrayList.Remove(arrayList[index]);
        }

        for (int i = 0; i < wallSum; i++)
        {
            int index = Random.Range(0, arrayList.Count);
            wallCubePosIndexs.Add(arrayList[index]);
            arrayList.Remove(arrayList[index]);
        }
        arrayList.Clear();
        CreatAllCube();

    }

    void Update()
    {
        if (polyhedron > 3)
        {
            // The camera eases toward a z set by the side length, e.g. side 4 targets 12 - startZ
            // - 2 = 10 - startZ; small cubes use 8 - startZ.
            mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, new Vector3(0, 0, 12f - startPosition.z + (polyhedron - 5f) * 2f), Time.deltaTime*2);
        }
        else
        {
            mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, new Vector3(0, 0, 8f - startPosition.z), Time.deltaTime*2);
        }
        
        UpdateCubes();
    }

    void LateUpdate()
    {

        // This runs after UpdateCubes has pruned destroyed blocks, so cubeSum is the count still
        // standing.
        cubeSum = cubes.Count;
    }

    //Update the cube list,if any cube is broken, the object will be destroyed. So to update the cube list. 

    void UpdateCubes()
    {

        for (int i = cubes.Count - 1; i >= 0; i--)

        {

            // A destroyed Unity object compares as false, and walking backwards keeps the indexes
            // valid while removing.
            if (!cubes[i])

                cubes.Remove(cubes[i]);

        }

    }

    void CreatAllCube()
    {
        for (float i = absNum; i >= -absNum; i--)
        {
            for (float k = absNum; k >= -absNum; k--)
            {
                for (float j = absNum; j >= -absNum; j--)
                {
                    // Check if is odd cube.
                    if (isOdd)
                    {
                        // This skip comes before insTimer++, so the reserved indexes 0 to
                        // cubeSum-1 still line up with the blocks placed.
                        if (i == 0 && k == 0 && j == 0)
                            continue;
                    }

                    // This variable describes how many cube is created.
                    insTimer++;
                    //Check the cube is prop cube?
                    if (propSum > 0 && propPositionIndexs.Contains(insTimer))
                    {
                        CreatPropCube(i, k, j);
                        propSum--;
                    }
                    //Check the cube is wall cube?
                    else if (wallSum > 0 && wallCubePosIndexs.Contains(insTimer))
                    {
                        CreatWallCube(i, k, j);
                        wallSum--;
                    }
                    //Otherwise,cube is normal cube.
                    else
                    {
                        loopTimes++;
                        nowColorIndex = Random.Range(0, colorRange);

                        // Only first-half colours are recorded, building the pool the second half
                        // draws from.
                        if (loopTimes < baseCubeSum / 2)
                        {
                            colorList.Add(nowColor[nowColorIndex]);
                        }
                        CreatBaseCube(i, k, j);
                    }
                }
            }
        }

        // Clear prop list and mark the creat of cube as completed.
        propPositionIndexs.Clear();
        isCreated = true;
    }

    void CreatPropCube(float x, float y, float z)
    {
        GameObject ins = null;
        if (propRange > 0)
        {
            int random = Random.Range(0, propRange);
            ins = GameObject.Instantiate(propPrefab[random], new Vector3(x, y, z), Quaternion.identity) as GameObject;
            cubes.Add(ins);
        }
        ins.transform.parent = gameObject.transform;
    }

    void CreatWallCube(float x, float y, float z)
    {
        GameObject ins = GameObject.Instantiate(wallCubePrefab, new Vector3(x, y, z), Quaternion.identity) as GameObject;

        cubes.Add(ins);

        ins.transform.parent = gameObject.transform;
    }

    public void CreatBaseCube(float x, float y, float z)
    {
        GameObject ins = GameObject.Instantiate(cubePrefab, new Vector3(x, y, z), Quaternion.identity) as GameObject;

        cubes.Add(ins);

        //First, Random create half cube of all normal cube.
        if (loopTimes < baseCubeSum / 2)
        {
            ins.GetComponent<Renderer>().material.color = nowColor[nowColorIndex];
        }
        //Second, create half cube of all normal cube with colors selected randomly from First.
        else
        {
            // Each colour is removed from the pool once used, so the second half consumes the
            // first half's colours one by one.
            int index = Random.Range(0, colorList.Count - 1);
            ins.GetComponent<Renderer>().material.color = colorList[index];
            colorList.Remove(colorList[index]);
        }
        ins.transform.parent = gameObject.transform;
    }



}
