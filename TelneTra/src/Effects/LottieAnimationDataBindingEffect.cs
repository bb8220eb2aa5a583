/*
 * Routing effect resolved under the name TelneTra.LottieEffect, not under a name built from its
 * class name.
 */
using Xamarin.Forms;

namespace TelneTra.Effects
{
    public class LottieAnimationDataBindingEffect : RoutingEffect
    {
        public LottieAnimationDataBindingEffect() : base("TelneTra.LottieEffect")
        {
        }
    }
}
