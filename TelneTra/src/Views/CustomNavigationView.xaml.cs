/*
 * Navigation page that runs its XAML initialization in both constructors, either starting empty or
 * starting with a given root page.
 */
using Xamarin.Forms;

namespace TelneTra.Views
{
    /// <summary>
    /// Custom navigation page
    /// </summary>
    public partial class CustomNavigationView : NavigationPage
    {
        #region Constructor
        public CustomNavigationView()
        {
            InitializeComponent();
        }

        public CustomNavigationView(Page root) : base(root)
        {
            InitializeComponent();
        }
        #endregion
    }
}
