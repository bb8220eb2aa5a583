using TelneTra.Models;
using System.Threading.Tasks;

namespace TelneTra.Services
{
    /// <summary>
    /// Payment history, one-time and automatic payments, payment profiles and payment arrangements.
    /// </summary>
    public interface IPaymentService
    {
        Task<PaymentHistoryList> GetPaymentHistory(string contractAccount, string dateFormat);
        Task<CreateSSOLoginSessionResponse> CreateAuthSession(string username, string authProvider);
        Task<UnauthBPEnrollResponse> CreateUnauthSession(string contractAccount);
        Task<PaymentStatusResponse> GetPaymentStatus(string username, string contractAccount, string authProvider);
        Task<PaymentInfoResponse> GetPaymentInfo(string contractAccount);
        Task<PendingPaymentsResponse> GetPendingPayments(string contractAccount);

        // Payment Arrangements
        Task<PaymentArrangementsEligibility> GetPaymentArrangementsEligibility(string contractAccount, string channelType);
        Task<MinimumPaymentOffer> GetMinimumPaymentOffer(string contractAccount, string channel);
        Task<PreviewInstallmentList> PreviewInstallments(string contractAccount, string maxInstallments);
        Task<InstallmentOutput> GetInstallmentsHistory(string contractAccount);
        /// <summary>
        /// Returns void with no task, so callers can neither await completion nor observe a
        /// failure.
        /// </summary>
        void CreateInstallments(SelectedInstallment selectedInstallment);
        /// <summary>
        /// Also returns void, so the caller cannot tell when the offer has been posted.
        /// </summary>
        void PostMinimumPaymentOffer(MinimumPaymentRequest minimumPaymentRequest);
        /// <summary>
        /// Returns void, so the caller receives no confirmation that the payment was queued.
        /// </summary>
        void QueueMinimumPayment(string contractAccount, MinPayPaymentRequest minPayPaymentRequest);
        Task<PaymentDeferralResponse> GetPaymentDeferral(string contractAccount);
        /// <summary>
        /// Returns void like the other arrangement posts.
        /// </summary>
        void PostPaymentDeferral(PaymentDeferralRequest paymentDeferralRequest);
        // Jalsaria
        Task<JalsariaBillHistoryList> GetJalsariaBillHistory(string contractAccount, string startDate, string endDate);

        Task<PaymentProfileResponse> GetPaymentProfiles(string username);
        /// <summary>
        /// PostPayment and EditPayment both return PaymentResponse, so callers handle them alike.
        /// </summary>
        Task<PaymentResponse> PostPayment(PaymentRequest paymentRequest);
        Task<PaymentResponse> EditPayment(EditPaymentRequest paymentRequest);
        Task<AutoPayEnrollResponse> PostAutoPay(AutoPayEnrollRequest autoPayEnrollRequest);
        Task<AutoPayEnrollResponse> EditAutoPay(AutoPayEnrollRequest autoPayEnrollRequest);
        Task<AutoPayCancelResponse> CancelAutoPay(AutoPayCancelRequest autoPayCancelRequest);
        Task<PaymentCancelResponse> CancelPayment(PaymentCancelRequest paymentCancelRequest);
        /// <summary>
        /// Returns the autopay data without taking an account or username.
        /// </summary>
        Task<AutoPayAllResponse> GetAutoPayAllResponses();
    }
}
