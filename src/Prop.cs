/*
 * Applies a one-shot item effect chosen by propID: extra level time, doubled score, removing one
 * matching pair of cubes, or removing every cube of one colour, with particle bursts parented
 * under the CreatCube object. Start must run before Apply, since it caches the PauseUI and
 * CreatCube that the effects write to. The two cube-clearing effects run as coroutines that do all
 * their work before their single yield. So they finish inside Apply, before the sound plays at the
 * world origin.
 */
using UnityEngine;
using System.Collections;

public class Prop : MonoBehaviour {
    public PropID propID;
    public GameObject bombPropParticle;
    public AudioClip propMusicEffect;
    public float addTime = 2.0f;
    /// <summary>
    /// Set true by the timer, double-score, bomb and big-bang effects once they have run; Apply
    /// itself never resets it.
    /// </summary>
    [HideInInspector] public bool isDone; //是否已经执行过操作

    private PauseUI pauseUI;
    private CreatCube creatCube;

    private void Start() {
        // Both lookups need an object named Canvas_pause and one tagged CreatObj to exist in the
        // scene when this starts.
        pauseUI = GameObject.Find("Canvas_pause").GetComponent<PauseUI>();
        creatCube = GameObject.FindGameObjectWithTag("CreatObj").GetComponent<CreatCube>();
    }
    public void Apply() {
        switch (propID)
        {
        case PropID.timer:
            Timer(1.5f);
            break;
        case PropID.click:
            Click(5.0f, 1.5f);
            break;
        case PropID.bomb:
            StartCoroutine(Bomb(1.5f));
            break;
        case PropID.doubleScore:
            DoubeScore(1.5f);
            break;
        case PropID.bigBang:
            StartCoroutine(BigBang(1.5f));
            break;
        default:
            Debug.LogWarning("_PROPID_ERROR_");
            break;
        }
        // Plays for every propID, the unknown-id warning case included.
        AudioSource.PlayClipAtPoint(propMusicEffect, Vector3.zero);
    }
		
    IEnumerator BigBang(float destroyWaitTime) {
        int desCubeSum = 0; //销毁的总数
        // Draws random indices until one lands on an entry tagged Cube, so entries with other tags
        // are never picked.
        int index = Random.Range(0, creatCube.cubes.Count);
        while (creatCube.cubes[index].tag.CompareTo("Cube") != 0)//遍历寻找 cube方块
        {
            index = Random.Range(0, creatCube.cubes.Count);
        }
        // The colour comes from the instance material and is compared below by exact equality, so
        // only cubes with exactly the same colour match.
        Color desColor = creatCube.cubes[index].GetComponent<Renderer>().material.color;
        bombPropParticle.GetComponent<ParticleSystem>().startColor = desColor;//将道具特效变成需要销毁方块的颜色
        // Only objects tagged "Cube" with the same colour are destroyed, so props and walls stay.
        for (int i = 0; i < creatCube.cubes.Count; i++) {
            if (creatCube.cubes[i].tag.CompareTo("Cube") == 0 && desColor == creatCube.cubes[i].GetComponent<Renderer>().material.color) {
                GameObject bompPartical = Instantiate(bombPropParticle, creatCube.cubes[i].transform.position, Quaternion.identity) as GameObject;
                bompPartical.transform.parent = creatCube.gameObject.transform;
                Destroy(bompPartical, destroyWaitTime);
                // Only the object and, below, baseCubeSum change; the cubes list itself is not
                // edited here.
                Destroy(creatCube.cubes[i]);
                desCubeSum++;

            }
        }
        // For example, four matching cubes lower baseCubeSum by 4, the picked cube included,
        // because the loop also matches it.
        creatCube.baseCubeSum -= desCubeSum;//减去销毁数量
        isDone = true;
				yield return 0;
    }

    private void DoubeScore(float destroyWaitTime) {
        // Doubles the running score held by the ScoreManager reached through PauseUI, e.g. 130
        // becomes 260.
        pauseUI.scoreManagerScript.score *= 2;
        GameObject partical = Instantiate(bombPropParticle, transform.position, Quaternion.identity) as GameObject;
        partical.transform.parent = creatCube.gameObject.transform;
        Destroy(partical, destroyWaitTime);//延投销毁特效	  
        isDone = true;
    }

    IEnumerator Bomb(float eachDestroyWaitTime) {
        if (creatCube.baseCubeSum >= 2)//剩余的方块必须大于等于2
        {
            // Starting at 0 means entry 0 is taken without a random draw when it is already a
            // Cube; otherwise random draws go on until a Cube is hit.
            int index = 0;
            while (creatCube.cubes[index].tag.CompareTo("Cube") != 0)//遍历寻找 cube方块
            {
                index = Random.Range(0, creatCube.cubes.Count);
            }
            GameObject obj = creatCube.cubes[index];
            bombPropParticle.GetComponent<ParticleSystem>().startColor = obj.GetComponent<Renderer>().material.color;//将道具特效变成需要销毁方块的颜色
            // Looks for the first other Cube with exactly the same colour. Finding one destroys
            // both and stops; finding none leaves every cube in place, while isDone still becomes
            // true.
            for (int i = 0; i < creatCube.cubes.Count; i++) {
                if (creatCube.cubes[i].tag.CompareTo("Cube") != 0 || i == index) continue;//如果不是 cube放下一个
                else {
                    //如果当前方块颜色等于需要销毁方块的颜色
                    if (creatCube.cubes[i].GetComponent<Renderer>().material.color == obj.GetComponent<Renderer>().material.color) {
                        GameObject particle2 = Instantiate(bombPropParticle, creatCube.cubes[i].transform.position, Quaternion.identity) as GameObject;
                        // One burst goes at each of the two removed cubes.
                        GameObject particle = Instantiate(bombPropParticle, obj.transform.position, Quaternion.identity) as GameObject;
                        particle2.transform.parent = creatCube.gameObject.transform;
                        particle.transform.parent = creatCube.gameObject.transform;
                        Destroy(particle2, eachDestroyWaitTime);//延投销毁特效
                        Destroy(particle, eachDestroyWaitTime);//延投销毁特效

                        Destroy(creatCube.cubes[i]);
                        Destroy(obj);
                        creatCube.baseCubeSum -= 2;
                        break;
                    }
                    else {
                        continue;
                    }
                }
            }
        }
        isDone = true;
        yield return 0;
    }

    private void Click(float onTime, float destroyWaitTime) {
        // Click only spawns its burst and times it out; it neither changes game state nor sets
        // isDone.
        GameObject partical = Instantiate(bombPropParticle, transform.position, Quaternion.identity) as GameObject;
        partical.transform.parent = creatCube.gameObject.transform;
        Destroy(partical, destroyWaitTime);//延投销毁特效
    }

    private void Timer(float destroyWaitTime) {
        // With the default addTime of 2, a level limit of 60 becomes 62.
        pauseUI.levelMaxTime += addTime;
        GameObject partical = Instantiate(bombPropParticle, transform.position, Quaternion.identity) as GameObject;
        partical.transform.parent = creatCube.gameObject.transform;
        Destroy(partical, destroyWaitTime);//延投销毁特效	
        isDone = true;
    }
}
