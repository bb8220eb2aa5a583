/*
 * Gives every Xamarin.Forms Picker on Android its font size in density-independent units, its text
 * color and the bundled AvenirLTPro-Book typeface, all applied when a new element is attached.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using TelneTra.Droid.Renderers.Base;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Picker), typeof(BasePickerRenderer))]
namespace TelneTra.Droid.Renderers.Base
{
    public class BasePickerRenderer : PickerRenderer
    {
        public BasePickerRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            // OnElementChanged also runs on detach with a null NewElement, so styling is skipped
            // then.
            if (e.NewElement != null)
            {
                Control.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)e.NewElement.FontSize);
                Control.SetTextColor(Xamarin.Forms.Platform.Android.ColorExtensions.ToAndroid(e.NewElement.TextColor));

                Control.Typeface = Typeface.CreateFromAsset(Context.Assets, "AvenirLTPro-Book.ttf");
            }
        }
    }
}
