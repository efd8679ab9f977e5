using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // ShowHideTool.SetObjEnable on a 3D model: with onlyUI false the renderers down the hierarchy are switched too.
    public class ShowHideToolTests
    {
        [Fact]
        public void HidingAModelWithOnlyUIFalseTurnsOffItsChildsMesh()
        {
            GameObject model = new GameObject("model");
            GameObject child = new GameObject("body");
            child.transform.SetParent(model.transform, false);
            MeshRenderer mesh = child.AddComponent<MeshRenderer>();

            ShowHideTool.SetObjEnable(model, false, false);
            Assert.False(mesh.enabled);

            ShowHideTool.SetObjEnable(model, true, false);
            Assert.True(mesh.enabled);
        }
    }
}
