/*
 * Code-behind for a page that sets its title and passes each radio-button selection to the bound
 * view model's command.
 */
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativeAutopayScheduleView : ContentPage
    {
        public NativeAutopayScheduleView()
        {
            // Any Title the XAML sets replaces this one, since InitializeComponent runs
            // afterwards.
            Title = "Auto pay date";

            InitializeComponent();
        }

        // A checked radio button hands its Value ("1" to "3") to the view model's RadioButtonCommand.
        void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // CheckedChanged also fires on unchecking, so only the newly checked button runs the
            // command. BindingContext must be a NativeAutopayScheduleViewModel, or the cast
            // throws.
            if (e.Value)
                ((NativeAutopayScheduleViewModel)BindingContext).RadioButtonCommand.Execute(((RadioButton)sender).Value);
        }
    }
}
