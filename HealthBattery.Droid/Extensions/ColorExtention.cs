using HealthBattery.Core;
using HealthBattery.Core.Resources;
using Android.Graphics;

namespace HealthBattery.Droid.Extensions
{
    public static class ColorExtention
    {
        /// <summary>
        /// Android version of getcolor
        /// </summary>
        /// <param name="color">your color</param>
        public static Color GetColor(this XColor color)
        {
            // Android's Color constructor takes red, green, blue, then alpha, so the channels are
            // passed in that order rather than alpha first.
            return new Color(color.Red, color.Green, color.Blue, color.Alpha);
        }
    }
}
