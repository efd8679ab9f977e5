using AldaRix.GameEngine.Decoration;
using UnityEngine;

namespace AldaRix.GameEngine.Teleport
{
    /// <summary>
    /// A portal of the map: its effect, the ground it covers (Radius around Coordinate) and where
    /// it leads (map To at ToX, ToY facing ToDirection). A portal not to be shown keeps its effect
    /// hidden; one whose effect can't be loaded still works.
    /// </summary>
    public class GTeleport : GDecoration
    {
        public byte Key;
        public int To;
        public int ToX;
        public int ToY;
        public double ToDirection;
        public double Radius;
        public string Tip;
        public int Type;
        public bool Show;
        public int ConfigID;
        public int Speed;

        public GTeleport(string resName) : base(resName)
        {
        }

        public GameObject TempEffectObj
        {
            get { return EffectObject; }
        }

        protected override void OnEffectMissing()
        {
        }

        public override void Start()
        {
            base.Start();
            if (!Show)
            {
                HideObject();
            }
        }
    }
}
