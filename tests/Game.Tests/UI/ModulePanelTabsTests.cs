/*
 * Writes a text view description to a temporary folder and points Resources at it only long enough
 * to load a prefab. It then makes two copies and drives the first copy's tabs. The view folder is
 * restored and the temporary folder deleted in finally, before the prefab is used. The loaded
 * prefab therefore must not need those files afterwards.
 */
using System.IO;
using Game.Tests.Start;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // A window's tabs come from its prefab; each copy of the prefab switches its own tabs (TMUIModulePanel).
    public class ModulePanelTabsTests
    {
        /// <summary>
        /// Each indented line is a child with its components. The tabs entry pairs each tab button
        /// and label with the page it shows, in index order 0 and 1.
        /// </summary>
        private const string TabsView =
            "Tabs: UIPanel, TMUIModulePanel\n" +
            "  TMUIModulePanel.tabs = {imageBtn: Tab0; label: Tab0/Label; RelativeObj: Page0}, {imageBtn: Tab1; label: Tab1/Label; RelativeObj: Page1}\n" +
            "  Tab0: UISprite, BoxCollider, TMButton\n" +
            "    Label: UILabel\n" +
            "  Tab1: UISprite, BoxCollider, TMButton\n" +
            "    Label: UILabel\n" +
            "  Page0\n" +
            "  Page1\n";

        [Fact]
        public void ClickingATabOfACopyShowsThatCopysPage()
        {
            string folder = Path.Combine(Path.GetTempPath(), "tabs-view-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "TabsWindow.view"), TabsView);
            // The previous ViewFolder is saved and put back so other tests load from the usual
            // place.
            string viewFolder = Resources.ViewFolder;
            Resources.ViewFolder = folder;
            GameObject prefab;
            try
            {
                prefab = (GameObject)Resources.Load("TabsWindow");
            }
            finally
            {
                Resources.ViewFolder = viewFolder;
                Directory.Delete(folder, true);
            }

            // As a window opens: its copy wakes, then the window takes over the tabs (a click plays the game's sound).
            GameStart.Start();
            GameObject first = (GameObject)Object.Instantiate(prefab);
            GameObject second = (GameObject)Object.Instantiate(prefab);
            Transform panel = first.transform;
            int selected = -1;
            // Sets up the tabs with a callback that records the chosen index and returns true,
            // starting on tab 0. So Page0 is shown and Page1 hidden.
            first.GetComponent<TMUIModulePanel>().InItTabStateControlForOpenUI(tab => { selected = tab; return true; }, 0);
            Assert.True(panel.Find("Page0").gameObject.activeSelf);
            Assert.False(panel.Find("Page1").gameObject.activeSelf);

            // The click on Tab1 reports 1 to the callback, swaps the pages and turns the chosen
            // label white.
            panel.Find("Tab1").gameObject.SendMessage("OnClick");
            Assert.Equal(1, selected);
            Assert.Equal(1, first.GetComponent<TMUIModulePanel>().GetSelectedTab());
            Assert.False(panel.Find("Page0").gameObject.activeSelf);
            Assert.True(panel.Find("Page1").gameObject.activeSelf);
            Assert.Equal(Color.white, panel.Find("Tab1/Label").GetComponent<UILabel>().color);

            // The other copy and the prefab keep their own state.
            Assert.True(second.transform.Find("Page0").gameObject.activeSelf);
            Assert.False(second.transform.Find("Page1").gameObject.activeSelf);
            Assert.True(prefab.transform.Find("Page0").gameObject.activeSelf);
            // Object.Destroy takes effect at the end of a frame, so one frame is run to remove
            // both copies.
            Object.Destroy(first);
            Object.Destroy(second);
            FrameLoop.RunFrame();
        }
    }
}
