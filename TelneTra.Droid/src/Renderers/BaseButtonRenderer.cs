/*
 * Styles every Xamarin.Forms Button on Android. Text is shown as typed rather than in all caps,
 * and the font size is in density-independent units. The typeface is loaded from app assets and is
 * chosen from FontFamily first, then Bold, then a Book default.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Widget;
using Java.Lang;
using TelneTra.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Button = Xamarin.Forms.Button;

[assembly: ExportRenderer(typeof(Button), typeof(TelneTra.Droid.Renderers.BaseButtonRenderer))]
namespace TelneTra.Droid.Renderers
{
    internal class BaseButtonRenderer : ButtonRenderer
    {
        public BaseButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                Control.SetAllCaps(false);
                Control.SetTextSize(Android.Util.ComplexUnitType.Dip,(float)e.NewElement.FontSize);
                try
                {
                    string typeFace = "AvenirLTPro-Book.ttf";
                    if (!string.IsNullOrEmpty(e.NewElement.FontFamily))
                    {
                        typeFace = e.NewElement.FontFamily;
                        int index = typeFace.IndexOf('#');
                        // FontFamily is expected as file#name, so "X.ttf#X" yields "X.ttf". A
                        // value with no '#' gives index -1, Substring throws, and the catch falls
                        // back to Book.
                        typeFace = typeFace.Substring(0, index);
                    }
                    else if(e.NewElement.FontAttributes == FontAttributes.Bold)
                    {
                        typeFace = "AvenirLTPro-Heavy.ttf";
                    }
                    Control.Typeface = Typeface.CreateFromAsset(Context.Assets, typeFace);
                }
                catch 
                {
                    Control.Typeface = Typeface.CreateFromAsset(Context.Assets, "AvenirLTPro-Book.ttf");
                }
            }
        }
    }
}
