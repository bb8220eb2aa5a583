using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    /// <summary>
    /// Compiles XAML at build time, so markup errors fail the build.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UsageView : ContentPage
    {
    }
}
