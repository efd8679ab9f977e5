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
        /// <summary>
        /// Days a mail is kept from its send time.
        /// </summary>
        private const int MAIL_KEEP_DAYS = 15;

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
        /// Shows the days left before the mail sent at this time is dropped.
        /// </summary>
        public void getShengYuTime(string sendTime)
        {
            if (null == m_LblShengYuTime || string.IsNullOrEmpty(sendTime))
            {
                return;
            }
            DateTime dt = DateTime.Parse(sendTime);
            long life = dt.Ticks / 10000000 + MAIL_KEEP_DAYS * 24 * 3600 - Global.GetCorrectLocalTime() / 1000;
            if (life <= 0)
            {
                life = 0;
            }
            m_LblShengYuTime.text = Global.GetTimeStrBySecExG(life);
        }
    }
}
