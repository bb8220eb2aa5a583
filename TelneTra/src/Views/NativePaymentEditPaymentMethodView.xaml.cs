/*
 * Loads a compiled XAML page and, six seconds after it is built, clears the busy flag on its bound
 * view model from the main thread.
 */
using System;
using System.Threading.Tasks;
using TelneTra.Models;
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NativePaymentEditPaymentMethodView : ContentPage
	{
        public NativePaymentEditPaymentMethodView()
        {
            InitializeComponent();
            // The callback is queued and awaits the delay, so the constructor returns at once.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(6000);
                (BindingContext as NativePaymentEditPaymentMethodViewModel).IsBusy = false;
            });
        }
	}
}
