using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using HealthBattery.Core.Resources;

namespace HealthBattery.Droid.Helpers
{
    public static class AppResHelper
    {
        /// <summary>
        ///     Returns the id of the image - returns 0 if not found
        /// </summary>
        public static int GetImageId(string drawableName, bool isAppResImage = true)
        {
            var name = drawableName;

            // AppRes names are logical keys that first have to be mapped to the real drawable file
            // name.
            if (isAppResImage)
            {
                name = AppRes.Images.GetImage(drawableName);
            }

            return Application.Context.Resources.GetIdentifier(name, "drawable", Application.Context.PackageName);
        }

        /// <summary>
        ///     Returns the drawable of the image
        /// </summary>
        public static Drawable GetDrawable(string drawableName, bool isAppResImage = true)
        {
            // The id can be 0 when the name is unknown, and that id is passed on to GetDrawable as
            // is.
            var id = GetImageId(drawableName, isAppResImage);

            return Application.Context.Resources.GetDrawable(id);
        }


    }
}
