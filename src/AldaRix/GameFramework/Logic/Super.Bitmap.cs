using AldaRix.GameEngine;
using UnityEngine;

namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        /// <summary>
        /// Nine-grid resize to width x height: the columns left wide at both sides and the rows top
        /// high at both ends keep their size, the edges between them and the centre are stretched.
        /// A source whose image has not arrived gives a blank bitmap.
        /// </summary>
        public static BitmapData ConvertBitmapDataByGrid9(BitmapData source, int width, int height, int left, int top)
        {
            if (source == null)
            {
                return null;
            }
            BitmapData result = new BitmapData(width, height, true, 0);
            Texture src = source.TextureData;
            if (src == null)
            {
                return result;
            }

            RenderTexture rt = new RenderTexture(src.width, src.height, 0);
            Graphics.Blit(src, rt);
            RenderTexture prev = RenderTexture.active;
            RenderTexture.active = rt;
            Texture2D dest = new Texture2D(width, height);
            for (int x = 0; x < width; x++)
            {
                int sx = GetGrid9SourcePos(x, width, src.width, left);
                for (int y = 0; y < height; y++)
                {
                    dest.ReadPixels(new Rect(sx, GetGrid9SourcePos(y, height, src.height, top), 1, 1), x, y);
                }
            }
            dest.Apply();
            RenderTexture.active = prev;
            rt.Release();

            result.target = dest;
            return result;
        }

        /// <summary>
        /// The source pixel of a target pixel along one side: the border at each end is copied as it
        /// is, the middle is stretched over the rest.
        /// </summary>
        private static int GetGrid9SourcePos(int pos, int destSize, int srcSize, int border)
        {
            if (pos < border)
            {
                return pos;
            }
            if (pos >= destSize - border)
            {
                return srcSize - (destSize - pos);
            }
            return border + (pos - border) * (srcSize - 2 * border) / (destSize - 2 * border);
        }
    }
}
