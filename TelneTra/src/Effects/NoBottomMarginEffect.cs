using Xamarin.Forms;

namespace TelneTra.Effects
{
    public class NoBottomMarginEffect : RoutingEffect
    {
        /// <summary>
        /// Resolved on each platform by the name "TelneTra.NoBottomMarginEffect".
        /// </summary>
        public NoBottomMarginEffect() : base($"TelneTra.{nameof(NoBottomMarginEffect)}")
        {
        }
    }
}
