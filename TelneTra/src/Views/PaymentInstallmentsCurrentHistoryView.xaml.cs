/*
 * Shows the installment history page, which each time it appears widens a layout over three
 * seconds and then turns a label's text white just before the widening ends.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentInstallmentsCurrentHistoryView : ContentPage
    {
        public PaymentInstallmentsCurrentHistoryView()
        {
            Title = "Installment History";

            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Keeps the layout's position and height and changes only its width; a 400-wide
            // container gives a target width of 350.
            var toShowRectangle = new Xamarin.Forms.Rectangle(AnimationTargetLayout.Bounds.X, AnimationTargetLayout.Bounds.Y, AnimationTargetContainer.Bounds.Width-50, AnimationTargetLayout.Bounds.Height);
            AnimationTargetLayout.LayoutTo(toShowRectangle, 3000, Easing.CubicIn);

            // The 2800 ms delay changes the label colour 200 ms before the 3000 ms animation ends,
            // and the change is made on the main thread.
            Device.BeginInvokeOnMainThread(async () => { await System.Threading.Tasks.Task.Delay(2800); AnimationTargetLabel.TextColor = Xamarin.Forms.Color.White; });

        }
    }
}
