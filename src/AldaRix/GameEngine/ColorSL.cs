/*
 * Converts colors between four 0–255 channels, a packed 32-bit ARGB uint, and Unity's float Color.
 */
using UnityEngine;
namespace AldaRix.GameEngine
{
    public static class ColorSL
    {
        /// <summary>
        /// Each int is cast to uint before packing, so a negative channel wraps to a large value.
        /// </summary>
        public static uint FromArgb(int a,int r,int g,int b)
        {
            return FromArgb((uint)a, (uint)r, (uint)g, (uint)b);
        }

        /// <summary>
        /// Alpha goes in the top byte, then red, green and blue. Channels above 255 are not masked
        /// and spill into the neighbouring bytes. Example: (255, 16, 32, 48) packs to 0xFF102030.
        /// </summary>
        public static uint FromArgb(uint a,uint r,uint g,uint b)
        {
            uint result = 0;
            result |= a << 24;
            result |= r << 16;
            result |= g << 8;
            result |= b;
            return result;
        }

        public static Color ParseArgb(uint color) {//颜色存储在 uint 中，要扩展到 float 0-1
            // Each byte is masked with 255 and scaled by 1/255. Example: 0x80FF0000 gives a ≈
            // 0.502, r = 1, g = 0, b = 0.
            float vpif = 1f / 255f;
            Color _cb = Color.black;
            _cb.a = vpif * ((color >> 24) &255);
            _cb.r = vpif * ((color >> 16) &255);
            _cb.g = vpif * ((color >> 8) &255);
            _cb.b = vpif * ((color) &255);
            return _cb;        
        }
    }

}
