/*
 * Keeps dead monster bodies in a static list until their death animation has finished, then takes
 * them out of the scene. AddDeathMonster stamps each body with a removal time, and Update must be
 * called repeatedly to release or deactivate each body whose time has passed.
 */
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine.GameCore
{
    public class DeadMonsterManager
    {
        class DeathMonster
        {
            public GameObject body; //被添加的死亡怪物
            public float removeTime; //死亡怪物最终被删除时的时间
        }
        private static ListView<DeathMonster> deathList = new ListView<DeathMonster>();

        public DeadMonsterManager()
        {

        }

        public static void AddDeathMonster(GameObject g)
        {
            if (!g) return;

            // Example: with "Die" playing at length 2.0 and time 0.5, the body is removed 1.5
            // seconds from now. If that clip is not playing, the body is due on the next Update.
            float dyingEndTime = Time.time;
            Animation grAnim = g.GetComponentInChildren<Animation>();
            if (grAnim)
            {
                AnimationState dyingState = grAnim["Die"];
                if (dyingState && dyingState.enabled) //死亡动画是否正在播放
                {
                    dyingEndTime += dyingState.length - dyingState.time; //计算死亡动画剩余播放时间
                }
            }

            deathList.Add(new DeathMonster { body = g, removeTime = dyingEndTime });
        }

        public static void Update()
        {
            // The loop runs backwards so that RemoveAt does not shift entries it has not reached
            // yet. A body that is already destroyed is simply dropped from the list.
            for (int i = deathList.Count - 1; i >= 0; i--)
            {
                if (Time.time < deathList[i].removeTime)
                {
                    continue;
                }
                if (deathList[i].body)
                {
                    ManagedObject em = deathList[i].body.GetComponent<ManagedObject>();
                    if (null != em)
                    {
                        em.ManualRelease();
                    }
                    else
                    {
                        MUDebug.Log("此怪物没有资源管理脚本 " + deathList[i].body.name);
                        deathList[i].body.SetActive(false);
                    }
                }
                deathList.RemoveAt(i);
            }
        }
    }
}
