/*
 * Swaps in a navigation page renderer that gives toolbar titles a bundled Avenir font at 20 dp. It
 * subscribes to the toolbar's child events when the toolbar is added to the page view. It then
 * styles each plain AppCompat text view added to that toolbar later.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Xamarin.Forms.Platform.Android.AppCompat;
using TelneTra.Droid.Renderers;
using AWidget = AndroidX.AppCompat.Widget;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.NavigationPage), typeof(BaseNavigationPageRenderer))]
namespace TelneTra.Droid.Renderers
{
    public class BaseNavigationPageRenderer : NavigationPageRenderer
    {
        public BaseNavigationPageRenderer(Context context) : base(context)
        {

        }

        public override void OnViewAdded(Android.Views.View child)
        {
            base.OnViewAdded(child);

            // The exact type check means a subclass of Toolbar is not hooked.
            if (child.GetType() == typeof(AWidget.Toolbar))
            {
                ((AWidget.Toolbar)child).ChildViewAdded += OnToolbarChildViewAdded;
            }
        }

        void OnToolbarChildViewAdded(object sender, ViewGroup.ChildViewAddedEventArgs e)
        {
            // Only text views whose exact type is AppCompatTextView are restyled, and other
            // toolbar children are left alone.
            if (e.Child.GetType() == typeof(AWidget.AppCompatTextView))
            {
                TextView text = (TextView)e.Child;
                // The typeface is loaded from the app's assets again for every title text view
                // that is added.
                text.Typeface = Typeface.CreateFromAsset(Context.Assets, "AvenirLTPro-Heavy.ttf");
                text.SetTextSize(Android.Util.ComplexUnitType.Dip, 20);
            }
        }
    }
}
