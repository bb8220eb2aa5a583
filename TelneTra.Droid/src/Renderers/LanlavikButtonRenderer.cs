/*
 * Renders LanlavikButton on top of the base button styling and lets its Capitalize flag override
 * the all-caps setting. It recolors the button on any property change: a fixed hex background
 * while InputTransparent is set, otherwise the background captured on attach.
 */
using System;
using Android.Content;
using Android.Widget;
using Button = Xamarin.Forms.Button;
using TelneTra.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using LinearLayout = Android.Widget.LinearLayout;

[assembly: ExportRenderer(typeof(LanlavikButton), typeof(TelneTra.Droid.Renderers.LanlavikButtonRenderer))]
namespace TelneTra.Droid.Renderers
{
    class LanlavikButtonRenderer : BaseButtonRenderer
    {
        private Color baseBackgroundColor;
        public LanlavikButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                var button = (LanlavikButton) Element; 
                // Captured once on attach, so outside changes to BackgroundColor are reverted
                // whenever InputTransparent is false.
                baseBackgroundColor = button.BackgroundColor;
                Control.SetAllCaps(button.Capitalize);

                Element.PropertyChanged += EnableHandler;
            }
        }

        /// <summary>
        /// Runs for every property change, not only for InputTransparent. Its own color assignments
        /// raise PropertyChanged again.
        /// </summary>
        private void EnableHandler(object sender, EventArgs e)
        {
            var button = (LanlavikButton) sender;
            if(button.InputTransparent)
            { 
                button.BackgroundColor = Color.FromHex("#f79e7b");
                button.TextColor = Color.White; 

            }
            else
            { 
                button.BackgroundColor = baseBackgroundColor;
                button.TextColor = Color.White; 

            }
        }
    }
}
