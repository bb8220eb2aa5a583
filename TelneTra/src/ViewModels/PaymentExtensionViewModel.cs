namespace TelneTra.ViewModels
{
    /// <summary>
    /// The payment extension view model.
    /// </summary>
    public class PaymentExtensionViewModel : BaseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentExtensionViewModel"/> class.
        /// </summary>
        public PaymentExtensionViewModel()
        {
        }
    }
}
