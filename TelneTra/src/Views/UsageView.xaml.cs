using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UsageView : ContentPage
    {
        public UsageView()
        {
            Title = "Usage overview";
            InitializeComponent();
            // Rows of the view model's cost, usage and solar lists, built by the templates in the
            // other UsageView pieces.
            BindableLayout.SetItemTemplate(CostSummary, CreateUsageSummaryTemplate());
            BindableLayout.SetItemTemplate(UsageSummary, new DataTemplate(new UsageItemTemplate().LoadDataTemplate));
            BindableLayout.SetItemTemplate(SolarSummary, new DataTemplate(new SolarGenerationItemTemplate().LoadDataTemplate));
        }

        protected override bool OnBackButtonPressed()
        {
            ((ViewModels.UsageViewModel)BindingContext).ToDashboard();
            // Returning true marks the back press handled, so the default pop is skipped and only
            // ToDashboard navigates.
            return true;
        }
    }

}
