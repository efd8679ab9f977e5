/*
 * Times one loudspeaker banner. Once ShowTime seconds have passed since startTime, Update asks
 * ChatManager to show the next queued message and restarts the timer, or hides the object if the
 * queue is empty. ResizeBGHeight sizes both backgrounds and moves the text for one line or for two
 * or more lines.
 */
using UnityEngine;
using AldaRix.GameEngine;

public class LaBaPanelControl : MonoBehaviour
{
    /// <summary>
    /// This value is static, so one setting applies to every banner.
    /// </summary>
    public static float ShowTime = 5;
    public UISprite BG1;
    public UISprite BG2;

    public float startTime;
    public ChatMsg msg;

    private void Update()
    {
        if (Time.time - startTime >= ShowTime)
        {
            if (ChatManager.GetInstance().LaBaQueue.Count > 0)
            {
                ChatManager.GetInstance().ShowLaBaMsg();
                startTime = Time.time;
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void ResizeBGHeight(int lineCount, NGUIHTML html)
    {
        if (null != BG1 && null != BG2)
        {
            if (lineCount == 1)
            {
                BG1.height = 66;
                BG2.height = 66;
                html.transform.localPosition = new Vector3(-170, -100, 100);
            }
            else if (lineCount >= 2)
            {
                BG1.height = 90;
                BG2.height = 90;
                html.transform.localPosition = new Vector3(-170, -90, 100);
            }
        }
    }
}
