/*
 * Builds a block of 60 cubePrefab instances on a four-by-four-by-four grid at offsets -1.5 to 1.5,
 * leaves out four inner cells, and parents every cube here. The first 30 cubes get random colors
 * from colors, and each color is also pushed to colorList. The last 30 cubes draw from that list
 * without replacement, so every color appears an even number of times.
 */
using UnityEngine;
using System.Collections.Generic;

public class CubeFour : MonoBehaviour
{
    public GameObject cubePrefab;
    public Color[] colors;
    int nowColorIndex;
    int loopTimes = -1;

    /// <summary>
    /// One slot per placed cube: 64 grid cells minus the four skipped ones.
    /// </summary>
    GameObject[] ins = new GameObject[60];

    List<Color> colorList = new List<Color>();

    void Start()
    {
        for (float i = -1.5f; i <= 1.5f; i++)
        {
            for (float j = -1.5f; j <= 1.5f; j++)
            {
                for (float k = -1.5f; k <= 1.5f; k++)
                {
                    // Skips four of the eight inner cells, those with k at 0.5.
                    if (i == 0.5f && j == -0.5f && k == 0.5f)
                    {
                        continue;
                    }
                    if (i == 0.5f && j == 0.5f && k == 0.5f)
                    {
                        continue;
                    }
                    if (i == -0.5f && j == -0.5f && k == 0.5f)
                    {
                        continue;
                    }
                    if (i == -0.5f && j == 0.5f && k == 0.5f)
                    {
                        continue;
                    }

                    // Starts at -1, so the first placed cube uses index 0 and the last uses 59.
                    loopTimes++;

                    nowColorIndex = Random.Range(0, colors.Length);
                    if (loopTimes < 30)
                    {
                        colorList.Add(colors[nowColorIndex]);
                    }
                    ins[loopTimes] = Instantiate(cubePrefab, new Vector3(i, j, k), Quaternion.identity) as GameObject;

                    if (loopTimes < 30)
                    {
                        ins[loopTimes].gameObject.GetComponent<Renderer>().material.color = colors[nowColorIndex];
                    }else
                    {
                        // Each of the 30 later cubes removes one entry, so the 30 stored entries
                        // run out exactly at the last cube.
                        int index = Random.Range(0, colorList.Count - 1);
                        ins[loopTimes].gameObject.GetComponent<Renderer>().material.color = colorList[index];
                        colorList.Remove(colorList[index]);
                    }
                   

                    ins[loopTimes].transform.parent = gameObject.transform;
                }
            }
        }
    }
}
