/*
 * Empty view model for the payments failure page; it adds nothing to BaseViewModel.
 */
namespace TelneTra.ViewModels
{
    public class PaymentsFailureViewModel : BaseViewModel
    {
        public PaymentsFailureViewModel()
        {
        }
    }
}
