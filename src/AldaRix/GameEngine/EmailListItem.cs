namespace AldaRix.GameEngine
{
    using System;
    using AldaRix.GameEngine.Logic;
    using Server.Data;
    using UnityEngine;

    /// <summary>
    /// One row of the old mail list: the mail it shows, its check box, read state and times.
    /// </summary>
    public class EmailListItem : MonoBehaviour
    {
        public MailData mailData;
        public long EmailID;
        public int MailGoodsID;

        public UIToggle m_ChkSelectEmail;
        public UISprite m_IconType;
        public UISprite m_HotSpriteBak;
        public UISprite m_SpriteStateIsRead;
        public UISprite m_SpriteStateNoRead;
        public UILabel m_EmailBiaoTi;
        public UILabel m_LblEmailRecvTime;
        public UILabel m_LblShengYuTime;
        public UILabel m_SenderRName;

        /// <summary>
        /// The day part of the send time, e.g. "2015-03-02 10:20:00" gives "2015-03-02".
        /// </summary>
        public string getReceiveTime(string sendTime)
        {
            if (string.IsNullOrEmpty(sendTime))
            {
                return string.Empty;
            }
            return sendTime.Split(' ')[0];
        }

        /// <summary>
        /// Shows the time left before the mail sent then is dropped, up to its end time.
        /// </summary>
        public void getShengYuTime(string sendTime)
        {
            if (null == m_LblShengYuTime || null == mailData || string.IsNullOrEmpty(mailData.EndTime))
            {
                return;
            }
            DateTime dt = DateTime.Parse(mailData.EndTime);
            long life = dt.Ticks / 10000000 - Global.GetCorrectLocalTime() / 1000;
            if (life <= 0)
            {
                life = 0;
            }
            m_LblShengYuTime.text = Global.GetTimeStrBySecExG(life);
        }
    }
}
