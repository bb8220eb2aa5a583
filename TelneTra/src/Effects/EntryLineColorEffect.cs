using Xamarin.Forms;

namespace TelneTra.Effects
{
    /// <summary>
    /// Entry Line Color effect is used to change the border color of an entry
    /// </summary>
    public class EntryLineColorEffect : RoutingEffect
    {
        /// <summary>
        /// This id must match the id registered by each platform's effect implementation, or the
        /// effect does nothing.
        /// </summary>
        public EntryLineColorEffect() : base("TelneTra.EntryLineColorEffect")
        {
        }
    }
}
