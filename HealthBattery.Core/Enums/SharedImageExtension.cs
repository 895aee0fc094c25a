/*
 * Maps shared image values to relative paths of the form Images/{name}.{ext}. For example,
 * IconMenu gives Images/menu.png and IconBackButton gives Images/icon-back-button.png, and any
 * other value gives Images/not-implemented.png. GetFullPathJpg has no named cases, so every value
 * gives Images/not-implemented.jpg.
 */
namespace HealthBattery.Core.Enums
{
    public static class SharedImageExtension
    {
        public static string GetFullPath(this SharedImage type)
        {
            string ext = "png";
            string image;
            switch (type)
            {
                case SharedImage.IconBackButton:
                {
                    image = "icon-back-button";
                } break;
                
                case SharedImage.IconMenu:
                {
                    image = "menu";
                } break;
                
                default:
                {
                    image = "not-implemented";
                } break;
            }

            return string.Format(format, image, ext);
        }

        public static string GetFullPathJpg(this SharedImage type)
        {
            string ext = "jpg";
            string image;
            switch (type)
            {
                default:
                {
                    image = "not-implemented";
                } break;
            }

            return string.Format(format, image, ext);
        }

        /// <summary>
        /// Both methods use this pattern: the image name fills {0} and the extension fills {1}.
        /// </summary>
        private static string format = "Images/{0}.{1}";
    }
}
