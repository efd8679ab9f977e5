/*
 * Plays a scripted crowd of monsters. For each MonsterSpawnConfig, Awake instantiates count copies
 * at random points in a rectangle around birthCenter rotated by birthEuler, each with random move
 * speed, delay and birth-animation speed. Each copy gets a MonsterCGConfig whose state machine,
 * stepped from this component's Update, keeps it hidden until its delay passes, plays the birth
 * clip, crossfades into the action clip while moving at constant velocity, and hides it when its
 * lifetime ends. Destroying this component destroys every spawned object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class MonsterSpawnConfig
{
    public GameObject prefab;
    [Header("出生区域中心")]
    public Vector3 birthCenter;
    [Header("初始EulerAngle")]
    public Vector3 birthEuler;
    [Header("是否为攀爬")]
    public bool climb;
    //出生区域长度范围
    [Header("出生区域长度范围")]
    public Vector2 forwardRange;
    //出生区域宽度范围
    [Header("出生区域宽度范围")]
    public Vector2 rightRange;
    //移动速度
    [Header("移动速度范围")]
    public Vector2 speedRange;
    //延迟时间范围
    [Header("延迟出生时间范围")]
    public Vector2 delayRange;
    //出生动画速度范围
    [Header("出生动画速度范围")]
    public Vector2 birthSpeedRange;
    //出生动画
    [Header("出生动画名称")]
    public string birthAnim;
    //动作动画
    [Header("动作动画名称")]
    public string actionAnim;
    //动画播放速度以动作与移动的比值为系数
    [Header("动画播放速度")]
    public float animSpeed;
    //生命周期
    [Header("生命周期")]
    public float duration;
    //数量
    [Header("数量")]
    public int count;
}

/// <summary>
/// States: 0 waiting for the delay, 1 birth clip playing, 2 moving with the action clip, 3
/// finished; delay and end times count from construction.
/// </summary>
public class MonsterCGConfig
{
    string startAnim;
    string actionAnim;
    Vector3 startPosition;
    Vector3 velocity;
    float startTime;
    float endTime;
    float animSpeed;
    float birthSpeed;
    GameObject mMonster;
    Animation mAnimation;
    Transform mTransform;
    float mInitTime;
    float mStartAnimEndTime;

    int state = 0;

    /// <summary>
    /// The action clip speed is actionSpeed times moveSpeed, so faster movers animate faster: 0.5
    /// and 4 give 2. Velocity is the object's up axis for climbers, forward otherwise, fixed at
    /// spawn. The prefab must have an Animation containing actionName.
    /// </summary>
    public MonsterCGConfig(GameObject g, float delay, float duration, string birthName,
                            string actionName, float moveSpeed, float actionSpeed, float birthSpeed, bool isClimb)
    {
        startAnim = birthName;
        actionAnim = actionName;
        startTime = delay;
        endTime = delay + duration;
        animSpeed = actionSpeed * moveSpeed;
        this.birthSpeed = birthSpeed;
        mInitTime = Time.time;

        mMonster = g;
        mTransform = mMonster.transform;
        startPosition = mTransform.position;
        velocity = (isClimb ? mTransform.up : mTransform.forward) * moveSpeed;
        mAnimation = mMonster.GetComponentInChildren<Animation>();
        mAnimation[actionAnim].speed = animSpeed;
        if (startTime > 0)
        {
            mMonster.SetActive(false);
        }
    }

    public void Update()
    {
        float delta = Time.time - mInitTime;
        if (state == 3)
        {
            //stage clear
            return;
        }
        switch (state)
        {
            case 0:
                {
                    //delay
                    if (delta > startTime)
                    {
                        mMonster.SetActive(true);
                        if (!string.IsNullOrEmpty(startAnim))
                        {
                            mAnimation.Play(startAnim);
                            mAnimation[startAnim].speed = birthSpeed;
                            // The birth clip ends after its length divided by its speed, less 0.2
                            // seconds so the crossfade starts slightly early; a 1.2-second clip at
                            // speed 2 hands over 0.4 seconds later.
                            mStartAnimEndTime = Time.time + mAnimation[startAnim].length / birthSpeed - 0.2f;
                        }
                        state = 1;
                    }
                    break;
                }
            case 1:
                {
                    // With no birth clip mStartAnimEndTime stays 0, so this passes on the next
                    // update.
                    if (Time.time > mStartAnimEndTime)
                    {
                        //start animation end
                        mAnimation.CrossFade(actionAnim, 0.1f);
                        state = 2;
                    }
                    break;
                }
            case 2:
                {
                    //play animation and move
                    mTransform.position += velocity * Time.deltaTime;
                    // endTime is delay plus duration from construction; delay 1 and duration 5
                    // hide the monster 6 seconds after spawn.
                    if (delta > endTime)
                    {
                        state = 3;
                        mMonster.SetActive(false);
                    }
                    break;
                }
        }
    }

    public void OnDestroy()
    {
        GameObject.Destroy(mMonster);
    }
}

public class MonsterSpawnCG : MonoBehaviour
{
    public MonsterSpawnConfig[] spawnConfigs;
    List<MonsterCGConfig> monsters = new List<MonsterCGConfig>();

    void Awake()
    {
        for (int i = 0; i < spawnConfigs.Length; i++)
        {
            for (int j = 0; j < spawnConfigs[i].count; j++)
            {
                float speed = UnityEngine.Random.Range(spawnConfigs[i].speedRange.x, spawnConfigs[i].speedRange.y);
                Quaternion rot = Quaternion.Euler(spawnConfigs[i].birthEuler);
                // The random offset is built in the spawn frame: climbers spread right along x and
                // forward along y, up the surface, others along x and z on the ground; it is then
                // rotated by birthEuler and added to the centre.
                Vector3 pos = spawnConfigs[i].birthCenter
                    + rot * (spawnConfigs[i].climb ?
                        new Vector3(UnityEngine.Random.Range(spawnConfigs[i].rightRange.x, spawnConfigs[i].rightRange.y),
                                                            UnityEngine.Random.Range(spawnConfigs[i].forwardRange.x, spawnConfigs[i].forwardRange.y), 0)
                        : new Vector3(UnityEngine.Random.Range(spawnConfigs[i].rightRange.x, spawnConfigs[i].rightRange.y),
                                    0,
                                    UnityEngine.Random.Range(spawnConfigs[i].forwardRange.x, spawnConfigs[i].forwardRange.y)));
                // Spawning with the same rotation makes the object's up and forward axes match the
                // frame the offset was built in.
                MonsterCGConfig monster = new MonsterCGConfig(Instantiate(spawnConfigs[i].prefab, pos, rot) as GameObject,
                                                        UnityEngine.Random.Range(spawnConfigs[i].delayRange.x, spawnConfigs[i].delayRange.y),
                                                        spawnConfigs[i].duration,
                            spawnConfigs[i].birthAnim, spawnConfigs[i].actionAnim, speed, spawnConfigs[i].animSpeed,
                            UnityEngine.Random.Range(spawnConfigs[i].birthSpeedRange.x, spawnConfigs[i].birthSpeedRange.y),
                            spawnConfigs[i].climb);
                monsters.Add(monster);
            }
        }
    }
    /// <summary>
    /// MonsterCGConfig is a plain class with no engine callbacks, so each one is stepped from here
    /// every frame.
    /// </summary>
    void Update()
    {
        for (int i = 0; i < monsters.Count; i++)
        {
            monsters[i].Update();
        }
    }

    void OnDestroy()
    {
        for (int i = 0; i < monsters.Count; i++)
        {
            monsters[i].OnDestroy();
        }
    }
}
