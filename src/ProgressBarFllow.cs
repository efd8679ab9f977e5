/*
 * Moves a thumb object around a circle so it follows the fill amount of a filled sprite, and hides
 * the thumb when the fill is zero. Start takes the radius as half the sprite width minus the
 * padding, and records the sprite's local position as the center. Update recomputes only when the
 * fill changes. The angle runs clockwise from the top: fill 0.25 puts the thumb at (r, 0) and 0.5
 * at (0, -r).
 */
using UnityEngine;

public class ProgressBarFllow : MonoBehaviour
{
    public UIBasicSprite TargetImg;
    public GameObject ThumbObj;
    public float m_PadingWidth = 0;
    private Vector3 m_LocalPostion;

    private float CircleRadis;
    private float m_FillVal = -1;

    void Start()
    {
        if (CircleRadis >= 0)
        {
            CircleRadis = TargetImg.width / 2 - m_PadingWidth;
            m_LocalPostion = TargetImg.transform.localPosition;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (TargetImg.type == UIBasicSprite.Type.Filled)
        {
            float fillAmount = TargetImg.fillAmount;
            // Fill is compared exactly, and m_FillVal starts at -1, so the first Update always
            // positions the thumb.
            if (m_FillVal == fillAmount) return;

            if (fillAmount == 0)
            {
                ThumbObj.SetActive(false);
            }
            else if (!ThumbObj.activeSelf)
            {
                ThumbObj.SetActive(true);
            }
            m_FillVal = fillAmount;
            
            //==============计算对于的外圆坐标==============
            if (CircleRadis == 0) return;
            // For example, fill 0.125 gives 45 degrees, so X and Y both become about 0.707 times
            // the radius.
            float degree = fillAmount * 360f; //0-360度，计算当前落在圆上的哪个位置

            float X, Y;
            ////=============================================x
            if (degree == 90)
            {
                Y = 0;
                X = CircleRadis;
            }
            else if (degree == 180)
            {
                X =  0;
                Y =  -CircleRadis;
            }
            else if (degree == 270)
            {
                X =  -CircleRadis;
                Y = 0;
            }
            else if (degree == 0 || degree == 360)
            {
                X =  0;
                Y = CircleRadis;
            }
            else
            {
                //=====================================================================
                float radian = 6.28f*degree / 360f;//角度对应的弧度
                //周长是：2πr
                //一度对应： 2πr/360
                //计算 月角度 在圆上的X，Y
                X = Mathf.Abs(Mathf.Sin(radian) * CircleRadis);
                // Sine gives the horizontal and cosine the vertical offset from the top, both as
                // magnitudes signed by quadrant below; 6.28 approximates 2π, so the angle comes
                // out slightly short.
                Y = Mathf.Abs(Mathf.Cos(radian) * CircleRadis);
                //X 和 Y都是正值，对应坐标系的第一象限，坐标为（+,+）
                //------------------------------------------------------------------------------
                if (0 < degree && degree < 90)
                {
                    //坐标（+,+）
                }
                else if (90 < degree && degree < 180)
                {
                    Y = -Y;
                }
                else if (180 < degree && degree < 270)
                {
                    Y = -Y;
                    //当前在x轴上 大于180度小于270度 x轴上离圆心点 有反向的偏移
                    X = -X;
                }
                else if (270 < degree && degree < 360)
                {
                    X = -X;
                }
            }
            // The offset is added to the sprite position recorded in Start, not to its current
            // position.
            ThumbObj.transform.localPosition = m_LocalPostion + new Vector3(X, Y, 0);
        }

    }
}
