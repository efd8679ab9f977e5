// Stand-in for the game's servers: their database, a JSON file kept for the run (the path from the command line,
// by default under the working directory): the accounts that signed in, each with the uid the verify page gave it,
// and the roles they made. Written again after each change, so a second run finds them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace ServerStandIn
{
    public sealed class Store
    {
        private readonly object m_Lock = new object();
        private Data m_Data;

        public sealed class Role
        {
            public int RoleID { get; set; }

            public string UserID { get; set; }

            public int ZoneID { get; set; }

            public string Name { get; set; }

            public int Sex { get; set; }

            public int Occupation { get; set; }

            public int Level { get; set; }

            public int MapCode { get; set; }

            public int PosX { get; set; }

            public int PosY { get; set; }

            public int Direction { get; set; }

            public long RegTime { get; set; }

            /// <summary>
            /// When a deletion asked for ends (unix seconds); 0 when none is pending.
            /// </summary>
            public long DeleteAt { get; set; }
        }

        public sealed class Data
        {
            public int NextUid { get; set; } = 10001;

            public int NextRoleID { get; set; } = 1;

            public Dictionary<string, string> Accounts { get; set; } = new Dictionary<string, string>();

            public List<Role> Roles { get; set; } = new List<Role>();
        }

        public Store(string path)
        {
            Path = System.IO.Path.GetFullPath(path);
            m_Data = File.Exists(Path) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(Path)) : new Data();
        }

        public string Path { get; private set; }

        /// <summary>
        /// The uid of the account, given at its first sign-in.
        /// </summary>
        public string UidOf(string account)
        {
            lock (m_Lock)
            {
                string uid;
                if (!m_Data.Accounts.TryGetValue(account, out uid))
                {
                    uid = (m_Data.NextUid++).ToString();
                    m_Data.Accounts[account] = uid;
                    Save();
                }
                return uid;
            }
        }

        /// <summary>
        /// The uid of an account that has signed in before; null for one that has not.
        /// </summary>
        public string UidOfKnown(string account)
        {
            lock (m_Lock)
            {
                string uid;
                return m_Data.Accounts.TryGetValue(account, out uid) ? uid : null;
            }
        }

        public bool IsUid(string uid)
        {
            lock (m_Lock)
            {
                return m_Data.Accounts.ContainsValue(uid);
            }
        }

        public List<Role> RolesOf(string uid, int zoneID)
        {
            lock (m_Lock)
            {
                return m_Data.Roles.Where(r => r.UserID == uid && r.ZoneID == zoneID).OrderBy(r => r.RoleID).ToList();
            }
        }

        /// <summary>
        /// The zones where the account has roles.
        /// </summary>
        public List<int> ZonesOf(string uid)
        {
            lock (m_Lock)
            {
                return m_Data.Roles.Where(r => r.UserID == uid).Select(r => r.ZoneID).Distinct().ToList();
            }
        }

        public Role Find(int roleID)
        {
            lock (m_Lock)
            {
                return m_Data.Roles.FirstOrDefault(r => r.RoleID == roleID);
            }
        }

        public bool NameTaken(int zoneID, string name)
        {
            lock (m_Lock)
            {
                return m_Data.Roles.Any(r => r.ZoneID == zoneID && string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Adds the role under a new id, unless its name is taken in its zone by then (null).
        /// </summary>
        public Role Add(Role role)
        {
            lock (m_Lock)
            {
                if (NameTaken(role.ZoneID, role.Name))
                {
                    return null;
                }
                role.RoleID = m_Data.NextRoleID++;
                m_Data.Roles.Add(role);
                Save();
                return role;
            }
        }

        public void Change(Role role, Action<Role> change)
        {
            lock (m_Lock)
            {
                change(role);
                Save();
            }
        }

        public void Remove(Role role)
        {
            lock (m_Lock)
            {
                m_Data.Roles.Remove(role);
                Save();
            }
        }

        private void Save()
        {
            string dir = System.IO.Path.GetDirectoryName(Path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            string temp = Path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(m_Data, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temp, Path, true);
        }
    }
}
