/*
 * Picks an icon color as a hex string: search and home use the page background color, and any
 * other name uses the active icon color.
 */
using TelneTra.Models;
using Xamarin.Forms;

namespace TelneTra.Helpers
{
    public static class AssetsHelper
    {
        public static string GetIconColor(string iconName)
        {
            switch(iconName)
            {
                case "search":
                case "home":
                    return Constants.PageBackgroundColor.ToHex();
                default:
                    return Constants.ActiveIconColor.ToHex();
            }
        }
    }
}
