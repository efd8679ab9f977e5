/*
 * Holds one map scene object: its name, an index, and its position, rotation and scale stored as
 * separate doubles for each axis.
 */
using System;

namespace AldaRix.GameEngine.Data
{
    /// <summary>
    /// 地图场景管理对象需要的数据
    /// </summary>
    public class GMapItem
    {
        public GMapItem()
        {
        }
        public string ObjName
        {
            get;
            set;
        }
        public int Index
        {
            get;
            set;
        }
        /// <summary>
        /// Each of the nine transform values is a plain auto-property, so any double is accepted
        /// without checks.
        /// </summary>
        public double Pos_x
        {
            get;
            set;
        }
        public double Pos_y
        {
            get;
            set;
        }
        public double Pos_z
        {
            get;
            set;
        }

        public double Rot_x
        {
            get;
            set;
        }
        public double Rot_y
        {
            get;
            set;
        }
        public double Rot_z
        {
            get;
            set;
        }

        public double Sca_x
        {
            get;
            set;
        }
        public double Sca_y
        {
            get;
            set;
        }
        public double Sca_z
        {
            get;
            set;
        }
    }
}
