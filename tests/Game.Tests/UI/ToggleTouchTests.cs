using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests.UI
{
    // Under the UI camera a touch reaches only a widget with a collider: every choice, tick and tab a window's views
    // hold carries a BoxCollider on its component line, as a button does.
    public class ToggleTouchTests
    {
        // The page points the code sets itself and nothing presses.
        private static readonly string[] SetByCode =
        {
            "Kuafumainui.view: Toggle", "Kuafumainui.view: Toggle1", "Kuafumainui.view: Toggle2", "Kuafumainui.view: Toggle3",
            "Kuafumainui.view: Toggle4", "TwGongGaoUI.view: Toggle", "TwGongGaoUI.view: Toggle1", "TwGongGaoUI.view: Toggle2",
            "TwGongGaoUI.view: Toggle3", "TwGongGaoUI.view: Toggle4", "LevelPtUi.view: Monster", "ZhuanZhiFuWen.view: toggle",
        };

        [Fact]
        public void EveryToggleAPlayerPressesTakesATouch()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "src", "Resources")))
            {
                dir = dir.Parent;
            }
            List<string> untouchable = new List<string>();
            foreach (string view in Directory.GetFiles(Path.Combine(dir.FullName, "src", "Resources"), "*.view", SearchOption.AllDirectories))
            {
                foreach (string line in File.ReadAllLines(view))
                {
                    Match widget = Regex.Match(line, @"^\s*([^ :]+): (.*)$");
                    List<string> components = new List<string>(widget.Groups[2].Value.Split(", "));
                    if (widget.Success && components.Contains("UIToggle") && !components.Contains("BoxCollider"))
                    {
                        untouchable.Add(Path.GetFileName(view) + ": " + widget.Groups[1].Value);
                    }
                }
            }
            untouchable.Sort(StringComparer.Ordinal);
            List<string> expected = new List<string>(SetByCode);
            expected.Sort(StringComparer.Ordinal);
            Assert.Equal(expected, untouchable);
        }
    }
}
