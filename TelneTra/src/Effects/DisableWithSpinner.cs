using Xamarin.Forms;

namespace TelneTra.Effects
{
    public class DisableWithSpinner : RoutingEffect
    {
        /// <summary>
        /// Resolved on each platform by the name "TelneTra.DisableWithSpinner".
        /// </summary>
        public DisableWithSpinner() : base($"TelneTra.{nameof(DisableWithSpinner)}")
        {
        }
    }
}
