using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UsageView : ContentPage
    {
    }
}
