namespace TelneTra.ViewModels
{
    /// <summary>
    /// NoRestrictions is the value None that the payment method selection handles.
    /// </summary>
    public enum PaymentRestrictionType
    {
        None,
        NoRestrictions = None,
        OnlyCash,
        CannotUseCreditCard,
        CannotUseACH,
        CannotUseCheck
    }
}
