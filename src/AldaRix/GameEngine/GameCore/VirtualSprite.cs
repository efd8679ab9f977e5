/*
 * Shows a timed effect that moves along the ground between two points given by server data. Init
 * works out start and end times and world positions, starts loading the configured effect, and
 * registers the sprite with the render and object managers. The load callback keeps the loaded
 * GameObject and places it at once. Each OnFrameRender then interpolates the position by elapsed
 * time and calls Destroy once the end time has passed; Destroy stops any pending load and
 * unregisters the sprite.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Render;
using Server.Data;
using System.Text;
using AldaRix.Drawing;
using AldaRix.GameEngine.Interface;

namespace AldaRix.GameEngine.GameCore
{
    public class VirtualSprite : IObject
    {
        private static long VID = 0;

        public Point Coordinate
        {
            get { return Point.Empty; }
            set { }
        }

        public string Name
        {
            get { return mName; }
            set { }
        }

        public GameObject The3DGameObject
        {
            get { return mObject; }
        }

        /// <summary>
        /// 消失
        /// </summary>
        public void Destroy()
        {
            if (mFxLoader != null)
            {
                mFxLoader.Stop();
                mFxLoader = null;
            }

            ManagedObject.RemoveObject(mObject);
            mObject = null;

            ObjectsManager.Remove(this);
            RenderManager.RemoveObject(this);
        }

        public void HideObject()
        {

        }

        public void OnFrameRender()
        {
            // Expiry is checked before the object check, so a sprite whose effect never loaded is
            // still removed on time.
            if (Time.time > mEndTime)
            {
                this.Destroy();
                return;
            }

            if (!mObject)
            {
                return;
            }

            // Progress is measured against the whole lifetime, not from Init. With MaxLiveMills
            // 2000 and RestMills 500, the start time is 1.5 s before Init, so the first frame
            // gives 0.75 and the sprite begins three quarters of the way along its path.
            float fLerp = (Time.time - mStartTime) / (mEndTime - mStartTime);
            Vector3 pos = Vector3.Lerp(mStartPos, mEndPos, fLerp);
            mObject.transform.position = Global.GetGroundPos(pos.x, pos.z);
        }

        public void ShowObject()
        {

        }

        public void Start()
        {

        }

        private string mName;
        private GameObject mObject;
        private int mCasterRoleID;
        private Vector3 mStartPos;
        private Vector3 mEndPos;
        private float mStartTime;
        private float mEndTime;

        public void Init(VirtualBodyData data)
        {
            // The static counter gives each sprite a distinct name, for example VirtualObj0 and
            // then VirtualObj1.
            this.mName = new StringBuilder("VirtualObj").Append(VID++).ToString();

            // 属性数据
            this.mEndTime = Time.time + (data.RestMills * 0.001f);
            this.mStartTime = this.mEndTime - (data.MaxLiveMills * 0.001f);

            // Positions arrive in hundredths of a world unit, and the data's Y becomes the Z axis.
            // Height stays 0 because OnFrameRender snaps the object to the ground.
            this.mStartPos = new Vector3(data.PosX * 0.01f, 0, data.PosY * 0.01f);
            this.mEndPos = new Vector3(data.TargetPosX * 0.01f, 0, data.TargetPosY * 0.01f);
            this.mCasterRoleID = data.CastRoleID;

            MagicInfoVO MagicInfoVO = ConfigVO<MagicInfoVO>.Instance.GetData(data.Param1);
            if (MagicInfoVO == null)
            {
                return;
            }

            // 读取特效数据
            DecorationVO decorationVo = ConfigVO<DecorationVO>.Instance.GetData(MagicInfoVO.DDecEffect);
            var fxData = new FxResLoaderData();
            fxData.assetName = decorationVo.ResName;
            fxData.soundName = decorationVo.Sound;
            fxData.isLimited = decorationVo.Limit || mCasterRoleID == Global.Data.RoleID;
            fxData.HangPos = decorationVo.HangPos;
            this.mFxLoader = new FxResLoader(fxData, OnFxLoadComplete);

            RenderManager.AddObject(this);
            ObjectsManager.Add(this);
        }


        private FxResLoader mFxLoader;
        private void OnFxLoadComplete(FxResLoaderData data, GameObject g)
        {
            this.mFxLoader = null;

            if (!g) {
                return;
            }

            this.mObject = g;
            // Placing the object right away keeps it from sitting at its load position until the
            // next frame.
            this.OnFrameRender();
        }
    }
}
