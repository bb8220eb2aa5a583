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
        /// Returns a task, so callers can await completion and observe a failure.
        /// </summary>
        Task CreateInstallments(SelectedInstallment selectedInstallment);
        /// <summary>
        /// Also returns a task, so the caller can tell when the offer has been posted.
        /// </summary>
        Task PostMinimumPaymentOffer(MinimumPaymentRequest minimumPaymentRequest);
        /// <summary>
        /// Returns a task, so the caller knows when the payment was queued.
        /// </summary>
        Task QueueMinimumPayment(string contractAccount, MinPayPaymentRequest minPayPaymentRequest);
        Task<PaymentDeferralResponse> GetPaymentDeferral(string contractAccount);
        /// <summary>
        /// Returns a task like the other arrangement posts.
        /// </summary>
        Task PostPaymentDeferral(PaymentDeferralRequest paymentDeferralRequest);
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
