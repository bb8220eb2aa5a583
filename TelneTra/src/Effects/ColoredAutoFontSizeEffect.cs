using Xamarin.Forms;

namespace TelneTra.Effects
{
    // used to auto-resize text on labels.
    public class ColoredAutoFontSizeEffect : RoutingEffect
    {
        /// <summary>
        /// The name must match the effect registered on each platform under "TelneTra".
        /// </summary>
        public ColoredAutoFontSizeEffect() : base($"TelneTra.{nameof(ColoredAutoFontSizeEffect)}")
        {
        }
    }
}
