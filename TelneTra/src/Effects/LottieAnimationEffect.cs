using Xamarin.Forms;

namespace TelneTra.Effects
{
    public class LottieAnimationEffect : RoutingEffect
    {
        /// <summary>
        /// Shares "TelneTra.LottieEffect" with the data binding effect, so both resolve to the same
        /// platform effect.
        /// </summary>
        public LottieAnimationEffect() : base("TelneTra.LottieEffect")
        {
        }
    }
}
