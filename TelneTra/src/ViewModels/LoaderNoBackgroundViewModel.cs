/*
 * A view model that adds no members or behavior to BaseViewModel.
 */
namespace TelneTra.ViewModels
{
    class LoaderNoBackgroundViewModel : BaseViewModel
    {
        public LoaderNoBackgroundViewModel()
        {

        }
    }
}
