// Stand-in for FFImageLoading (Work, Transformations): transformations that rewrite an image's ARGB pixels.
using System;
using FFImageLoading.Work;

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
        /// <summary>Rewrites the pixels, each 0xAARRGGBB, in place.</summary>
        void Transform(uint[] pixels);
    }
}

namespace FFImageLoading.Transformations
{
    public class GrayscaleTransformation : ITransformation
    {
        public void Transform(uint[] pixels)
        {
            for (var i = 0; i < pixels.Length; i++)
            {
                var p = pixels[i];
                var y = (uint)Math.Round(0.299 * (p >> 16 & 0xFF) + 0.587 * (p >> 8 & 0xFF) + 0.114 * (p & 0xFF));
                pixels[i] = p & 0xFF000000 | y << 16 | y << 8 | y;
            }
        }
    }

    public class TintTransformation : ITransformation
    {
        public TintTransformation() { }
        public TintTransformation(string hexColor) { HexColor = hexColor; }

        /// <summary>#RGB, #RRGGBB or #AARRGGBB.</summary>
        public string HexColor { get; set; } = "#000000";

        /// <summary>True paints every visible pixel in the tint, keeping its alpha; false multiplies the colours.</summary>
        public bool EnableSolidColor { get; set; }

        public void Transform(uint[] pixels)
        {
            var hex = HexColor.TrimStart('#');
            if (hex.Length == 3)
                hex = string.Concat(hex[0], hex[0], hex[1], hex[1], hex[2], hex[2]);
            var tint = Convert.ToUInt32(hex.Length == 6 ? "FF" + hex : hex, 16);
            for (var i = 0; i < pixels.Length; i++)
            {
                var p = pixels[i];
                uint result = 0;
                for (var shift = 0; shift < 32; shift += 8)
                {
                    uint c = p >> shift & 0xFF, t = tint >> shift & 0xFF;
                    result |= (shift == 24 || !EnableSolidColor ? c * t / 255 : t) << shift;
                }
                pixels[i] = result;
            }
        }
    }
}
