/*
 * Colors child cubes at random from the saved "colorMode" palette, spins the object about y, and
 * recolors in the next Update after RefreshColor sets the flag.
 */
using UnityEngine;

public class InsCubeColor : MonoBehaviour {
    public int cubeSum;               //生成方块的数量
    public Colors colors;             //赋予颜色数组(comlors类)
    [HideInInspector]
    public bool needRefresh;         //颜色是否需要刷新

    Transform[] cubes;
    float speed = 10;

    void Awake()
    {
        InsColor(cubeSum, PlayerPrefs.GetInt("colorMode"));
    }

    void InsColor(int s, int colorIndex)
    {
        Color[] _colors = colors.GetColor(colorIndex);              //获取颜色模式下的颜色参数

        for (int i = 0; i < s; i++)                                //循环为方块上色 ，直到数量达到 cubeSum
        {
            cubes = gameObject.GetComponentsInChildren<Transform>();       //获取当前游戏物体的子对象层级
            // Index 0 is this object's own Transform, so cubeSum must not exceed the child count
            // plus one; the int Random.Range excludes Length.
            cubes[i].GetComponent<Renderer>().material.color = _colors[Random.Range(0, _colors.Length)];
        }                              //for循环结束
    }
    void Update()
    {
        transform.Rotate(Vector3.up, Time.deltaTime * speed);//物体绕y轴旋转
        if (needRefresh)
        {
            InsColor(cubeSum, PlayerPrefs.GetInt("colorMode"));
            needRefresh = false;
        }
    }
    public void RefreshColor()
    {
        needRefresh = true;
    }
}
