/*
 * Holds one QWUnit and one timestamp per OS key in memory; neither dictionary carries a
 * ProtoMember, so none of this state is serialized.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class PlatServerRoleData
    {
        private Dictionary<OSType, QWUnit> m_Datas = new Dictionary<OSType, QWUnit>();
        private Dictionary<OSType, DateTime> m_CreateTimes = new Dictionary<OSType, DateTime>();
        public void SetData(QWUnit data, bool updateTimeTick)
        {
            // Only "1", Android's value, maps to Android; any other IosAndroid, even null or "5",
            // is filed under IOS, so the other OSType keys stay empty.
            OSType ot = data.IosAndroid == ((int)OSType.Android).ToString() ? OSType.Android : OSType.IOS;
            m_Datas[ot] = data;
            // The time is set on the first store for an OS and is refreshed afterwards only when
            // updateTimeTick is true.
            if (updateTimeTick || !m_CreateTimes.ContainsKey(ot))
            {
                m_CreateTimes[ot] = DateTime.Now;
            }
        }
        public QWUnit GetData(OSType ot)
        {
            QWUnit data;
            return m_Datas.TryGetValue(ot, out data) ? data : null;
        }
        public DateTime GetCreateTime(OSType ot)
        {
            DateTime time;
            // A missing OS yields DateTime.MaxValue, so it never compares as earlier than a real
            // time.
            return m_CreateTimes.TryGetValue(ot, out time) ? time : DateTime.MaxValue;
        }
    }
}
