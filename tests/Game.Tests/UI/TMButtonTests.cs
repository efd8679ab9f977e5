/*
 * Builds a bare object with a collider and a TMButton. It checks that OnClick reaches
 * MouseLeftButtonUp with the object as argument, and that with only the collider disabled the
 * handler is not called again.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // The game's button: a click through the widget library's event listener reaches its handler.
    public class TMButtonTests
    {
        [Fact]
        public void ClickReachesMouseLeftButtonUpOnlyWhileEnabled()
        {
            GameObject go = new GameObject("btn");
            BoxCollider collider = go.AddComponent<BoxCollider>();
            TMButton button = go.AddComponent<TMButton>();
            int clicks = 0;
            GameObject sender = null;
            button.MouseLeftButtonUp = g => { clicks++; sender = g; };

            go.SendMessage("OnClick");
            Assert.Equal(1, clicks);
            Assert.Same(go, sender);

            collider.enabled = false;
            go.SendMessage("OnClick");
            Assert.Equal(1, clicks);
        }
    }
}
