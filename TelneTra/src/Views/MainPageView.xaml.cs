/*
 * Master-detail page that hands itself and its menu list to the view model from its binding
 * context, then, on iOS only, dims the current detail page while the menu is shown. When the menu
 * opens, the detail page's colors are saved into two fields before being changed. When it closes,
 * those fields are written back. An open must therefore come before a close for the restored
 * colors to be the page's own.
 */
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelneTra.Services;

namespace TelneTra.Views
{
    /// <summary>
    /// File contains the implementation of Main page master detail page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageView : MasterDetailPage
    {
        protected readonly INavigationService navigationService;

        /// <summary>
        /// These starting values are applied only if the menu closes before any open has saved the
        /// page's colors.
        /// </summary>
        private Color orgMenuColor = Color.FromHex("#ffffff");
        private Color originalBackgroundColor = Color.FromHex("#dddddd");

        #region Constructor
        public MainPageView()
        {
            InitializeComponent();

            Title = "";

            MainPageViewModel model = BindingContext as MainPageViewModel;
            model.MasterPage = this;
            model.NavigationList = ListView;

            // set the detail background back to what it was prior to popup scale down
            IsPresentedChanged += OnPresentedChanged;
        }

        /// <summary>
        /// Looks up the list named NavigationMenu inside the menu view's content again on each
        /// access.
        /// </summary>
        public ListView ListView => menuView.Content.FindByName<ListView>("NavigationMenu");

        #endregion

        #region Methods
        void OnPresentedChanged(object sender, System.EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (IsPresented)
                {
                    // The cast expects the detail to be a navigation page whose current page is a
                    // content page. Any other page type makes the cast throw.
                    ContentPage contentPage = (ContentPage)((NavigationPage)Detail).CurrentPage;
                    originalBackgroundColor = contentPage.BackgroundColor;
                    orgMenuColor = contentPage.Content.BackgroundColor;
                    contentPage.BackgroundColor = Color.Black;
                    contentPage.Content.FadeTo(0.8, 250);

                    // This check runs after the colors are saved, so closing the menu restores
                    // Default rather than the white set here.
                    if (contentPage.Content.BackgroundColor == Color.Default)
                    {
                        contentPage.Content.BackgroundColor = Color.White;
                    }
                }
                else
                {
                    ContentPage contentPage = (ContentPage)((NavigationPage)Detail).CurrentPage;
                    contentPage.BackgroundColor = originalBackgroundColor;
                    contentPage.Content.BackgroundColor = orgMenuColor;
                    contentPage.Content.FadeTo(1, 250);
                }
            }
        }
        #endregion
    }
}
