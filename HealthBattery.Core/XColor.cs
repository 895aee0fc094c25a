/*
 * Mutable RGBA color with channel-by-channel comparison and packing into a single ARGB int. Alpha
 * defaults to 255 when it is left out.
 */
namespace HealthBattery.Core
{
    public class XColor
    {
        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }
        public int Alpha { get; set; }

        public XColor(int red, int green, int blue) : this(red, green, blue, 255)
        {
        }

        public XColor(int red, int green, int blue, int alpha)
        {
            Red = red;
            Green = green;
            Blue = blue;
            Alpha = alpha;
        }

        public bool IsEqual(XColor color)
        {
            // Compares all four channels; passing null throws.
            return Red == color.Red && Green == color.Green && Blue == color.Blue && Alpha == color.Alpha;
        }

        public void SetColor(int red, int green, int blue, int alpha = 255)
        {
            Red = red;
            Green = green;
            Blue = blue;
            Alpha = alpha;
        }

        public static explicit operator int(XColor color)
        {
            // Channels are not masked, so values outside 0-255 spill into neighbouring bytes. For
            // example, (1,2,3) gives 0xFF010203, which is negative as an int because alpha fills
            // the sign bit.
            return (color.Alpha << 24) | (color.Red << 16) | (color.Green << 8) | color.Blue;
        }
    }
}
