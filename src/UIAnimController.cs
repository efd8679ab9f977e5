/*
 * Plays groups of UIAnimData entries from a lazily created singleton that survives scene loads. A
 * caller registers a group under a float key with RegisterAnim, then queues that key with
 * StartAnim. The next ManualUpdate moves queued keys and their inner keys into updateAnim, and
 * each later call runs PlayAnim on those entries. A group is removed from animDir and updateAnim
 * once every entry reports isOver. A key that is started but not registered by the next update is
 * dropped.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIAnimController : ManualUpdateBehaviour
{
    public enum AnimType
    {
        None = 0,
        Position,
        Rotation,
        Alpha,
        Scale,
    }
    

    /// <summary>
    /// Outer key is the group key; the inner dictionary maps each entry key to its UIAnimData.
    /// Entries are looked up here on every update, so a replaced group takes effect on the next
    /// frame.
    /// </summary>
    private Dictionary<float, Dictionary<float, UIAnimData>> animDir = new Dictionary<float, Dictionary<float, UIAnimData>>();

    private static UIAnimController instance = null;

    private static object lockObject = new System.Object();

    /// <summary>
    /// The first access creates a GameObject named after the class, keeps it across scene loads and
    /// adds this component; later calls return the cached instance.
    /// </summary>
    public static UIAnimController Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(UIAnimController).Name);
                DontDestroyOnLoad(go);
                instance = go.AddComponent<UIAnimController>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Keys queued by StartAnim, each held once, until the next ManualUpdate moves them.
    /// </summary>
    private List<float> readyAnim = new List<float>();

    /// <summary>
    /// Running groups: group key to the inner keys that are played each update.
    /// </summary>
    private Dictionary<float, List<float>> updateAnim = new Dictionary<float, List<float>>();

    /// <summary>
    /// Registering an existing key replaces its group. If that key is running, entries of the new
    /// group are played only where their keys match the old inner-key list.
    /// </summary>
    public void RegisterAnim(float time, Dictionary<float, UIAnimData> animList)
    {

        if (animDir != null && animDir.ContainsKey(time))
        {
            animDir.Remove(time);
        }

        if (animDir != null && !animDir.ContainsKey(time))
        {
            animDir.Add(time, animList);
        }
    }

    public void UnRegisterAnim(float time)
    {

        if (animDir != null && animDir.ContainsKey(time))
        {
            animDir.Remove(time);
        }

    }

    public void StartAnim(float time)
    {

        if (readyAnim != null && !readyAnim.Contains(time))
        {
            readyAnim.Add(time);
        }
    }

    public override void ManualUpdate()
    {
        // readyAnim is drained into updateAnim each frame, then every running group is played.
        if (updateAnim != null)
        {
            if (readyAnim != null && readyAnim.Count > 0)
            {
                for (var itotr = readyAnim.GetEnumerator(); itotr.MoveNext();)
                {
                    Dictionary<float, UIAnimData> animList = null;
                    if (animDir != null && animDir.TryGetValue(itotr.Current, out animList))
                    {
                        if (animList != null)
                        {
                            for (var animItotr = animList.GetEnumerator(); animItotr.MoveNext();)
                            {
                                // The list is created when the group's first entry is reached, so
                                // a group with no entries never enters updateAnim.
                                if (updateAnim != null && !updateAnim.ContainsKey(itotr.Current))
                                {
                                    updateAnim.Add(itotr.Current, new List<float>());
                                }

                                List<float> list = null;
                                if (updateAnim != null && updateAnim.TryGetValue(itotr.Current, out list))
                                {
                                    if (list != null)
                                    {
                                        // Starting a key that is still running appends its inner
                                        // keys again, and PlayAnim then runs once per copy on each
                                        // update.
                                        list.Add(animItotr.Current.Key);
                                    }
                                }
                            }
                        }
                    }
                }

                readyAnim.Clear();
            }

            var updatorItotr = updateAnim.GetEnumerator();
            // Finished groups are gathered here and removed after the loop, because changing
            // updateAnim while it is being enumerated would invalidate the enumerator.
            Dictionary<float, Dictionary<float, UIAnimData>>  finishDict = null;
            while (updatorItotr.MoveNext())
            {
                var item = updatorItotr.Current;
                var list = item.Value;
                // A group finishes only when every listed entry still found in animDir reports
                // isOver after this frame's PlayAnim; entries missing from animDir do not keep it
                // open.
                bool finish = true;
                if (list != null && list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (animDir != null)
                        {
                            if (animDir.ContainsKey(updatorItotr.Current.Key))
                            {
                                if (animDir[updatorItotr.Current.Key].ContainsKey(list[i]))
                                {
                                    animDir[updatorItotr.Current.Key][list[i]].PlayAnim();

                                    if (animDir[updatorItotr.Current.Key][list[i]].isOver == false)
                                    {
                                        finish = false;
                                    }
                                }
                            }
                        }
                    }

                    if (finish)
                    {
                        if (finishDict == null)
                        {
                            finishDict = new Dictionary<float, Dictionary<float, UIAnimData>>();
                        }

                        if (animDir != null)
                        {
                            if (animDir.ContainsKey(updatorItotr.Current.Key))
                            {
                                finishDict.Add(updatorItotr.Current.Key, animDir[updatorItotr.Current.Key]);
                            }
                        }
                    }
                }
            }

            if (finishDict != null && finishDict.Count > 0)
            {
                for (var itotr = finishDict.GetEnumerator(); itotr.MoveNext();)
                {
                    if (animDir != null)
                    {
                        if (animDir.ContainsKey(itotr.Current.Key))
                        {
                            animDir.Remove(itotr.Current.Key);
                        }
                    }

                    if (updateAnim != null)
                    {
                        if (updateAnim.ContainsKey(itotr.Current.Key))
                        {
                            updateAnim.Remove(itotr.Current.Key);
                        }
                    }
                }

                finishDict.Clear();
                finishDict = null;
            }

        }
    }
}
