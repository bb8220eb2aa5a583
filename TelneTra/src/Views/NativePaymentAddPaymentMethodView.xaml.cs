/*
 * Builds the add-payment-method page from its XAML, then clears its view model's busy flag on the
 * main thread six seconds after construction.
 */
using TelneTra.Controls;
using TelneTra.ViewModels;
using TelneTra.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Threading.Tasks;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativePaymentAddPaymentMethodView : ContentPage
    {
        public NativePaymentAddPaymentMethodView()
        {
            InitializeComponent();
            

            Device.BeginInvokeOnMainThread(async () =>
            {
                // BindingContext is read only after this delay, so it must by then be a
                // NativePaymentAddPaymentMethodViewModel, or the cast fails.
                await Task.Delay(6000);
                ((NativePaymentAddPaymentMethodViewModel)BindingContext).IsBusy = false;
            });

        }

    }
}
