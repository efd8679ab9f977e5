/*
 * Sends a set number of scrolling sprites in timed waves. Start splits the total into waves,
 * spreads the display time evenly across them and works out one vertical row for each wave. Each
 * Update adds elapsed time, and when a wave interval has passed it creates that wave's sprites
 * from FlowerEffectUILogic's pool. Each sprite gets a TweenPosition that slides it left and
 * returns it to the pool when it finishes. One shared instance holds all run state, so a later
 * valid Start overwrites a run in progress. Update does nothing until a Start succeeds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///弹幕系统 
/// </summary>
public class BarrageSystem
{
    private static BarrageSystem _instance;

    /** 弹幕图标名称 */
    private string barrageSpriteStr;
    
    /** 弹幕总个数 */
    private int barrageTotalSize;

    /** 每帧发射弹幕个数 */
    private int emissionBarrageSizeFrame;
    
    /** 需要发射几次 */
    private int emissionTotalCount;

    /** 弹幕显示总时间 */
    private float ShowTime;
    
    /** 每帧发射弹幕显示时间 */
    private float showTimeFrame;
    
    /** 当前已经发射的次数 */
    private int currentEmissionCount;

    /** 当前创建了多少个弹幕 */
    private int currentCreateBarrageSize;
    
    /** 运行时间 */
    private float runTime;
    
    /** 是否运行中  */
    private bool isRun;
    
    /** 每一行对应的y坐标 */
    private float[] initPositionY;

    private BarrageSystem()
    {
    }

    /// <summary>
    /// Creates the shared instance on first use. After Destroy clears it, the next access builds a
    /// new one with every field at its default.
    /// </summary>
    public static BarrageSystem Instanace
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BarrageSystem();
            }

            return _instance;
        }
    }

    public void Start(string barrageSpriteStr ,int barrageTotalSize, int emissionBarrageSizeFrame, float ShowTime)
    {
        // A zero or negative count would give a zero divisor or an empty wave list below. The run
        // is therefore marked stopped, and the earlier settings are left as they were.
        if (barrageTotalSize <= 0 || emissionBarrageSizeFrame <= 0)
        {
            this.isRun = false;
            return;
        }

        this.barrageSpriteStr = barrageSpriteStr;
        this.barrageTotalSize = barrageTotalSize;
        this.emissionBarrageSizeFrame = emissionBarrageSizeFrame;
        this.ShowTime = ShowTime;

        // Ceiling division. For example, 10 sprites at 3 per wave gives 10/3 = 3, plus 1 for the
        // remainder, so 4 waves, with the last wave holding one sprite.
        this.emissionTotalCount = barrageTotalSize / emissionBarrageSizeFrame;
        if (barrageTotalSize % emissionBarrageSizeFrame != 0)
        {
            this.emissionTotalCount++;
        }
        
        this.showTimeFrame = this.ShowTime / this.emissionTotalCount;
        // runTime starts at a full interval, so the first Update of the run fires wave 0 at once
        // instead of waiting. With ShowTime 8 and 4 waves, the interval is 2 seconds.
        this.runTime = this.showTimeFrame;
        this.currentEmissionCount = 0;
        this.currentCreateBarrageSize = 0;

        int widthBarrageCount = 0;
        float barrageHei = FlowerEffectUILogic.GetBarrageHeight(barrageSpriteStr);
        float startValue = -375;
        float endValue = 375-barrageHei;
        // This is the usable vertical span, truncated to whole units. With a sprite height of 50:
        // |−375| + |325| = 700.
        float showUseHei = (int) (Mathf.Abs(startValue) + Mathf.Abs(endValue));
        
        // Row spacing if every wave had its own row. For example, 700 / 4 waves = 175, and 700 /
        // 40 waves = 17.
        int lh = (int) (showUseHei / emissionTotalCount);
        // Rows are never closer than three fifths of the sprite height. For a height of 50 that is
        // 30.
        int limitLH = (int)(barrageHei*3/5);
        // When the even spacing is tighter than the limit, the spacing is set to the limit and the
        // row count is the span divided by it, rounded up. Waves then reuse rows through i %
        // widthBarrageCount. For example, with span 700 and 40 waves, lh goes from 17 to 30, and
        // the rows are 23 + 1 = 24, so wave 24 returns to row 0.
        if(lh < limitLH)
        {
             lh = limitLH;
             widthBarrageCount = (int)showUseHei / lh;
             if((int) showUseHei%lh != 0)
             {
                 widthBarrageCount++;
             }
        }
        else
        {
            // Otherwise each wave gets its own row at the even spacing.
            widthBarrageCount = emissionTotalCount;
        }

        float[] allPostionY = new float[emissionTotalCount];
        for (int i = 0; i < allPostionY.Length; i++)
        {
            float value1 = startValue + lh*(i%widthBarrageCount);

            allPostionY[i] = value1;
        }
        
        
        //决定弹幕贴图顺序
        byte type = 1;
        initPositionY = new float[emissionTotalCount];
        // type selects the row order: 0 shuffles the precomputed rows, 1 steps down from endValue,
        // and 2 uses the precomputed rows in order.
        if (type == 0)
        {
            List<int> positionRandomArray = CrateRandomArray(0, emissionTotalCount - 1);
            for (int i = 0; i < initPositionY.Length; i++)
            {
                int index = positionRandomArray[i];
                initPositionY[i] = allPostionY[index];
            }
        }else if (type == 1)
        {
            for (int i = 0; i < initPositionY.Length; i++)
            {
                // Wave i goes at endValue − lh·(i mod rows). The first wave gets the largest y and
                // later waves step down. For example, with endValue 325, lh 30 and 24 rows, wave 1
                // is at 295 and wave 24 wraps back to 325.
                initPositionY[i] = endValue - lh*(i%widthBarrageCount);
            }
        }else if (type == 2)
        {
            for (int i = 0; i < initPositionY.Length; i++)
            {
                initPositionY[i] = allPostionY[i];
            }
        }
        this.isRun = true;
    }

    public void Stop()
    {
        if (isRun)
        {
            this.isRun = false;
        }
    }

    public void Update(float deltaTime)
    {
        if (!this.isRun)
        {
            return;
        }

        // The interval is subtracted rather than runTime being reset, so leftover time carries
        // into the next wave. At most one wave fires per call, even when deltaTime covers several
        // intervals.
        this.runTime += deltaTime;
        if (this.runTime >= showTimeFrame)
        {
            this.runTime -= showTimeFrame;
            CrateBarrageGroup();
            this.currentEmissionCount++;
            // The run stops after the last wave. Sprites already launched keep moving, because
            // each one is driven by its own tween.
            if (this.currentEmissionCount >= this.emissionTotalCount)
            {
                Stop();
            }
        }
    }
    
    /// <summary>
    /// 创建弹幕
    /// </summary>
    private void CrateBarrageGroup()
    {
        // Creates up to one wave's worth of sprites and caps the total at barrageTotalSize. The
        // counter advances before CrateBarrage runs, so a sprite with no available object is
        // skipped rather than retried.
        for (int i = 0; i < this.emissionBarrageSizeFrame; ++i)
        {
            if (this.currentCreateBarrageSize < this.barrageTotalSize)
            {
                this.currentCreateBarrageSize++;
                this.CrateBarrage(this.currentEmissionCount, i);
                if (this.currentCreateBarrageSize >= this.barrageTotalSize)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// hangIndex is the wave number, which picks the row's y. lieIndex is the slot within the wave,
    /// which shifts x.
    /// </summary>
    private void CrateBarrage(int hangIndex, int lieIndex)
    {
        GameObject go = FlowerEffectUILogic.GetBarrageGo();
        if (go == null)
        {
            return;
        }

        UISprite uiSprite = go.GetComponent<UISprite>();
        int sizeWidth = 0;
        if (uiSprite != null)
        {
            uiSprite.spriteName = this.barrageSpriteStr;
            // MakePixelPerfect resizes the sprite to its new image, so the width read next matches
            // the image.
            uiSprite.MakePixelPerfect();
            sizeWidth = uiSprite.width;
        }
        
        int interval = 0;
        int allLieWidth = (sizeWidth + interval);
        // Total width of the wave. For example, 3 sprites of width 120 with interval 0 gives 360.
        int sizeWidthOffset = (this.emissionBarrageSizeFrame*allLieWidth) - interval;
        float posY = 0f;
        
        // A wave number outside the row table falls back to row 0. An empty table leaves posY at
        // 0.
        if (hangIndex >= 0 && hangIndex < this.initPositionY.Length)
        {
            posY = this.initPositionY[hangIndex];
        }
        else
        {
            if (this.initPositionY.Length > 0)
            {
                posY = this.initPositionY[0];
                Debug.LogError($"-------------！！！！！！！！！问题！！！！！！！！！！！！！！！！！！！！！！！！！！！");
            }
        }
        
        TweenPosition tweenPostion = go.GetComponent<TweenPosition>();
        if (tweenPostion != null)
        {
            // A wave's sprites start side by side from x = 667. Each travels left by 1334 plus the
            // wave width over 5 seconds, so the group moves together. For example, width 120, 3
            // per wave and lieIndex 2 gives a start of 907 and an end of 907 − 1334 − 360 = −787.
            Vector3 start = new Vector3(667 + lieIndex * allLieWidth, posY, 0);
            Vector3 end = new Vector3(start.x - 1334-sizeWidthOffset, start.y, start.z);
            float delayValue = 0;
            float durationValue = 5f;
            
            tweenPostion.transform.localPosition = start;
            tweenPostion.from = start;
            tweenPostion.to = end;
            tweenPostion.delay = delayValue;
            tweenPostion.duration = durationValue;
            tweenPostion.ResetToBeginning();
            tweenPostion.PlayForward();
            // When the tween finishes, the object goes back to the pool. If the window has closed
            // by then, ReleasedBarrageGo ignores it.
            tweenPostion.SetOnFinished(() =>
            {
                FlowerEffectUILogic.ReleasedBarrageGo(tweenPostion.gameObject);
            });
        }
    }
    
    /// <summary>
    /// Callers reach the system only through Instanace, so once the instance is cleared this
    /// object's run is no longer updated.
    /// </summary>
    public void Destroy()
    {
        BarrageSystem._instance = null;
        this.initPositionY = null;
    }




    /// <summary>
    /// 创建随机数
    /// </summary>
    /// <param name="min">最小值</param>
    /// <param name="max">最大值</param>
    /// <returns>存储随机数的数组</returns>
    public static List<int> CrateRandomArray(int min, int max)
    {
        // Swapping the bounds lets either order yield the range min..max inclusive.
        if (min > max)
        {
            int temp = min;
            min = max;
            max = temp;
        }

        //存放最小值穿最大值的数组
        int lonth = max - min + 1;
        List<int> t = new List<int>();

        for (int i = 0; i < lonth; i++)
        {
            t.Add(min + i);
        }

        //随机获取数组下标
        List<int> a = new List<int>();
        // Draws without replacement. Each pass takes a random remaining value and removes it, so
        // the result is a random permutation. Random.Range with int arguments excludes its upper
        // bound, so b is always a valid index. For example, (0, 3) returns 0, 1, 2 and 3 in random
        // order.
        for (int i = 0; i < lonth; i++)
        {
            int b = Random.Range(0, t.Count);
            int n = t[b];
            //去除已经获得的值
            t.RemoveAt(b);
            a.Add(n);
        }


        return a;
    }
}
