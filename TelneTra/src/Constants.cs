/*
 * Shared colors and the support phone number, mostly taken from the application's resource
 * dictionary.
 */
using Xamarin.Forms;

namespace TelneTra
{
    public static class Constants
    {
        public static string SupportPhoneNumber { get; set; }
        /// <summary>
        /// Read once when the class is first used, so Application.Current and its resources must
        /// already exist; a missing key makes that static initialization throw.
        /// </summary>
        public static Color PageBackgroundColor { get; } = (Color)Application.Current.Resources["PageBackgroundGray"];
        public static Color ButtonTextColor { get; set; } = (Color)Application.Current.Resources["WarningYellow"];

        public static Color ActiveIconColor
        {
            get
            {
                // Unlike the colors above, this is looked up on every access and falls back to
                // yellow when the key is absent.
                if (Application.Current.Resources.TryGetValue("WarningYellow", out object activeTextColor))
                {
                    return (Color)activeTextColor;
                }

                return Color.Yellow;
            }
        }
    }
}
