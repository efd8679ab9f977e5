using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // The heads-up labels' text mesh (NHUDLabel): the glyphs hang below the line's top, which the pivot then places
    // against the label's anchor. The stand-in's font has no glyphs, so each quad sits at the line's top-left corner.
    public class NHUDTextMeshTests
    {
        // 16-point text: pivoted at its top the line's top is on the anchor; at its bottom, 16 above it.
        [Fact]
        public void TextPivotedAtItsTopHangsBelowTheAnchorAndAtItsBottomStandsOnIt()
        {
            Font font = NHUDTextMesh.dynamicFont;
            UIWidget.Pivot pivot = NHUDTextMesh.pivot;
            try
            {
                NHUDTextMesh.dynamicFont = new Font("hud");
                NHUDTextMesh.fontSize = 16;
                NHUDTextMesh.effectStyle = NHUDLabel.EffectStyle.Normal;

                NHUDTextMesh.pivot = UIWidget.Pivot.Top;
                Assert.All(NHUDTextMesh.GetInstance("Top").mesh.vertices, v => Assert.Equal(0f, v.y));
                NHUDTextMesh.pivot = UIWidget.Pivot.Bottom;
                Assert.All(NHUDTextMesh.GetInstance("Bottom").mesh.vertices, v => Assert.Equal(16f, v.y));
            }
            finally
            {
                NHUDTextMesh.dynamicFont = font;
                NHUDTextMesh.pivot = pivot;
            }
        }
    }
}
