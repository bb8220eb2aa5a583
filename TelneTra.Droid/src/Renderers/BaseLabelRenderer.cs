/*
 * Styles every Xamarin.Forms Label on Android with its font size in density-independent units. The
 * typeface comes from app assets and is chosen from FontFamily, then Heavy for exact Bold, then
 * Book.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Label), typeof(TelneTra.Droid.Renderers.BaseLabelRenderer))]
namespace TelneTra.Droid.Renderers
{
    public class BaseLabelRenderer : LabelRenderer
    {
        public BaseLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                Control.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)e.NewElement.FontSize);
                try
                {
                    string typeFace = "AvenirLTPro-Book.ttf";
                    if (!string.IsNullOrEmpty(e.NewElement.FontFamily))
                    {
                        typeFace = e.NewElement.FontFamily;
                        int index = typeFace.IndexOf('#');
                        // Cuts FontFamily at '#', so "X.ttf#X" loads asset "X.ttf". If there is no
                        // '#', index is -1, Substring throws and the catch applies Book.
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
                    // Any failure in the try block, from the name cut or from the asset load,
                    // leaves the label on Book.
                    Control.Typeface = Typeface.CreateFromAsset(Context.Assets, "AvenirLTPro-Book.ttf");
                }
            }
        }
    }
}
