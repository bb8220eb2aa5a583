/*
 * Colors a LanlavikProgressBar's progress fill from its ProgressBarColor hex string and stretches
 * the native bar 2.5 times vertically.
 */
using Android.Content;
using TelneTra.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(LanlavikProgressBar), typeof(TelneTra.Droid.Renderers.LanlavikProgressBarRenderer))]
namespace TelneTra.Droid.Renderers
{
    public class LanlavikProgressBarRenderer : ProgressBarRenderer
    {
        public LanlavikProgressBarRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ProgressBar> e)
        {
            base.OnElementChanged(e);
            var progressBar = (LanlavikProgressBar) Element;
            // ProgressBarColor is parsed with Color.FromHex and wrapped in a single-color
            // ColorStateList, so every state uses that color.
            Control.ProgressTintList = Android.Content.Res.ColorStateList.ValueOf(Color.FromHex(progressBar.ProgressBarColor).ToAndroid());
            Control.ScaleY = 2.5f;
        }
        
    }
}
