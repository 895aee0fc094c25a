/*
 * Maps an image name to a platform path. On iOS it becomes a png under Images; elsewhere it
 * becomes a resource-style name, so "Low-Battery" becomes "low_battery".
 */
using System;

namespace HealthBattery.Core.Extensions
{
    public static class StringExtention
    {
        public static string GetImagePath(this string imageName)
        {
            if (Resources.AppRes.Platform == Resources.PlatformType.iOS)
            {
                return string.Format("Images/{0}.png", imageName);
            }
            else
            {
                return imageName.Replace('-', '_').ToLower();
            }
        }

        public static string GetImagePath(this string imageName, string folder)
        {
            if (Resources.AppRes.Platform == Resources.PlatformType.iOS)
            {
                return string.Format("Images/{0}/{1}.png",folder, imageName);
            }
            else
            {
                // The folder argument is ignored here, so both overloads return the same name
                // outside iOS.
                return imageName.Replace('-', '_').ToLower();
            }
        }
    }
}
