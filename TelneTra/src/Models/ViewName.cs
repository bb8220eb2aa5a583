/*
 * Lists the screens that navigation can target by name; INavigationService's NavigateToDetailAsync
 * and SetMasterDetailAsync each take one of these values.
 */
namespace TelneTra.Models
{
    /// <summary>
    /// Members carry no explicit values, so each gets its position counted from zero: MenuView is
    /// 0, SignInView is 3, and MinimumPaymentView, the last of 47, is 46.
    /// </summary>
    public enum ViewName
    {
        MenuView,
        AccountSummaryView,
        SignInWebView,
        SignInView,
        SignInNotVerifiedView,
        SignInAccountCleanupView,
        SignInLegitCodeView,
        MainPageView,
        PaymentUnauthenticatedView,
        PaymentAutopayView,
        PaymentPaperlessBillingView,
        PaymentAutopayScheduledView,
        PaymentScheduledView,
        PaymentWalletView,
        PaymentUnauthenticatedConfirmationView,
        PaymentUnauthenticatedVerifyView,
        BillHistoryView,
        BillSummaryView,
        OutageMapView,
        OutageReportAuthenticatedView,
        OutageReportUnauthenticatedView,
        OutageReportVerifyView,
        OutageReportConfirmationView,
        SelectAmountView,
        SelectAccountView,
        ProfileUpdateView,
        UsageView,
        OpowerChartsView,
        ContactView,
        SettingsView,
        RegistrationAccountView,
        RegistrationConfidentialityCodeView,
        RegistrationCreateUserView,
        RegistrationConfirmationView,
        PasswordRecoveryView,
        PasswordRecoveryConfirmationView,
        TermsConditionsView,
        TourView,
        PrivacyPolicyView,
        PaymentAuthenticatedView,
        ErrorView,
        DownTimeView,
        FeedbackView,
        DashboardView,
        DashboardUnauthView,
        PaymentArrangementsView,
        /// <summary>
        /// Adding a member anywhere but the end shifts the number of every member after it, so any
        /// value stored or cast as an integer would then map to another view.
        /// </summary>
        MinimumPaymentView
    }
}
