using System.Reflection;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using UnityEngine;
using Xunit;

namespace Game.Tests.World
{
    // The head display's height over a mounted role (RoleInfoManager.UpdateYOffset): each role's from its own body.
    public class RoleHudHeightTests
    {
        private class Rider : GSprite
        {
            private readonly int m_RoleID;
            private readonly GameObject m_Root = new GameObject("rider");
            private readonly GameObject m_Body = new GameObject("body");

            public Rider(int roleID, float rootY, float bodyY)
            {
                m_RoleID = roleID;
                m_Root.transform.position = new Vector3(0, rootY, 0);
                m_Body.transform.position = new Vector3(0, bodyY, 0);
            }

            public override int RoleID { get { return m_RoleID; } set { } }
            public override GSpriteTypes SpriteType { get { return GSpriteTypes.Other; } }
            public override double VLife { get { return 100; } }
            public override double VLifeMax { get { return 100; } }
            public override int Occupation { get { return 0; } }
            public override bool OnHorse { get { return true; } protected set { } }
            public override bool IsFlying { get { return false; } set { } }
            public override GameObject BodyObject { get { return m_Body; } set { } }
            public override GameObject The3DGameObject { get { return m_Root; } }
        }

        private static float YOffset(int roleID)
        {
            object infos = typeof(RoleInfoManager).GetField("mActiveRoleInfos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(RoleInfoManager.Instance);
            object info = infos.GetType().GetMethod("get_Item").Invoke(infos, new object[] { roleID });
            return (float)info.GetType().GetField("yOffset").GetValue(info);
        }

        // A rider whose body is 2.5 above its root, then one on higher ground whose body is 0.5 above its root (the
        // same whole unit): the second's display stands 1.8 above its root, from its own body, not the first's.
        [Fact]
        public void ASecondRiderWhoseBodyAndRootShareAWholeUnitTakesItsOwnBodysHeight()
        {
            Start.GameStart.Start();
            Rider first = new Rider(9101, 1.2f, 3.7f);
            Rider second = new Rider(9102, 5.2f, 5.7f);
            try
            {
                RoleInfoManager.Instance.ShowRoleInfo(first, false);
                RoleInfoManager.Instance.ShowRoleInfo(second, false);
                Assert.Equal(3.8f, YOffset(first.RoleID), 3);
                Assert.Equal(1.8f, YOffset(second.RoleID), 3);
            }
            finally
            {
                RoleInfoManager.Instance.DeleteSprite(first);
                RoleInfoManager.Instance.DeleteSprite(second);
            }
        }
    }
}
