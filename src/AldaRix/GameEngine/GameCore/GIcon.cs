using UnityEngine;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// A clickable icon with a text: BodySource is its normal image, NewSource the hover one.
    /// A click is passed to MouseLeftButtonUp.
    /// </summary>
    public class GIcon : MonoBehaviour
    {
        public double Width { get; set; }

        public double Height { get; set; }

        public ImageBrush BodySource { get; set; }

        public ImageBrush NewSource { get; set; }

        public string Text { get; set; }

        public Brush TextColor { get; set; }

        public MouseLeftButtonUpEventHandler MouseLeftButtonUp;

        void OnClick()
        {
            if (MouseLeftButtonUp != null)
            {
                MouseLeftButtonUp(this, new MouseEvent("mouseUp"));
            }
        }
    }
}
