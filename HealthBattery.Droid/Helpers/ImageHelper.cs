/*
 * Recolours a bitmap: it copies the pixels, paints every non-transparent one a single colour and
 * returns them in a new bitmap of the same size and config, leaving the source untouched.
 */
using Android.Graphics;
using HealthBattery.Core;
using HealthBattery.Core.Resources;

namespace HealthBattery.Droid.Helpers
{
    public static class ImageHelper
    {
        public static Bitmap ReplaceColor(this Bitmap src, XColor toColor)
        {
            // A null source gives back null instead of throwing.
            if (src == null)
            {
                return null;
            }
            // Source image size
            var width = src.Width;
            var height = src.Height;
            var pixels = new int[width*height];
            // get pixels
            src.GetPixels(pixels, 0, width, 0, 0, width, height);
            for (var x = 0; x < pixels.Length; ++x)
            {
                // Only pixels exactly equal to fully transparent black (ARGB 0) are kept; every
                // other pixel, even a half-transparent one such as 0x80FF0000, becomes toColor,
                // alpha included.
                pixels[x] = (pixels[x] != (int)Color.Transparent) ? (int)Color.Argb(toColor.Alpha, toColor.Red, toColor.Green, toColor.Blue) : pixels[x];
            }
            // create result bitmap output 
            var result = Bitmap.CreateBitmap(width, height, src.GetConfig());
            // set pixels
            result.SetPixels(pixels, 0, width, 0, 0, width, height);

            return result;
        }
    }
}
