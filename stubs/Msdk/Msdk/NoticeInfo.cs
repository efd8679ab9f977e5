// Stand-in for the MSDK: one notice of its notice board (content_type 0 text, 1 picture, 2 web page).
using System.Collections.Generic;

namespace Msdk
{
    public class NoticeInfo
    {
        public string msg_title;

        public string msg_content;

        public string msg_url;

        public int msg_order;

        public int content_type;

        public string content_url;

        public string start_time;

        public string end_time;

        public List<PicInfo> picArray = new List<PicInfo>();
    }
}
