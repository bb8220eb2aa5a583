/*
 * Implements IPaymentService without any network calls, ignoring every argument. Lookups return
 * completed tasks holding newly constructed response objects, posting and queuing methods return
 * Task.CompletedTask, and ValidateInstallments returns an empty string. The remaining payment,
 * profile and auto-pay members throw NotImplementedException, so flows that reach them fail.
 */
using TelneTra.Models;
using System;
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;

namespace TelneTra.Services
{
    public class PaymentMockService : IPaymentService
    {
        /// <summary>
        /// Task.FromResult gives an already completed task, so awaiting callers continue at once;
        /// each call returns a fresh object whose properties keep their default values, so callers
        /// must cope with null or zero fields.
        /// </summary>
        public Task<CreateSSOLoginSessionResponse> CreateAuthSession(string username, string authProvider)
            => Task.FromResult(new CreateSSOLoginSessionResponse());

        public Task<UnauthBPEnrollResponse> CreateUnauthSession(string contractAccount)
            => Task.FromResult(new UnauthBPEnrollResponse());

        public Task<PaymentStatusResponse> GetPaymentStatus(string username, string contractAccount, string authProvider)
            => Task.FromResult(new PaymentStatusResponse());

        public Task<PaymentHistoryList> GetPaymentHistory(string contractAccount, string dateFormat)
            => Task.FromResult(new PaymentHistoryList());

        public Task<PendingPaymentsResponse> GetPendingPayments(string contractAccount)
            => Task.FromResult(new PendingPaymentsResponse());

        public Task<PaymentArrangementsEligibility> GetPaymentArrangementsEligibility(string contractAccount, string channelType)
            => Task.FromResult(new PaymentArrangementsEligibility());

        public Task<MinimumPaymentOffer> GetMinimumPaymentOffer(string contractAccount, string channel)
            => Task.FromResult(new MinimumPaymentOffer());

        /// <summary>
        /// Nothing is sent or stored, so a later lookup does not reflect this call.
        /// </summary>
        public Task PostMinimumPaymentOffer(MinimumPaymentRequest minimumPaymentRequest)
        {
            return Task.CompletedTask;
        }

        public Task QueueMinimumPayment(string contractAccount, MinPayPaymentRequest minPayPaymentRequest)
        {
            return Task.CompletedTask;
        }

        public Task<PaymentDeferralResponse> GetPaymentDeferral(string contractAccount)
            => Task.FromResult(new PaymentDeferralResponse());

        public Task PostPaymentDeferral(PaymentDeferralRequest paymentDeferralRequest)
        {
            return Task.CompletedTask;
        }

        public Task<PreviewInstallmentList> PreviewInstallments(string contractAccount, string maxInstallments)
            => Task.FromResult(new PreviewInstallmentList());

        public Task<InstallmentOutput> GetInstallmentsHistory(string contractAccount)
            => Task.FromResult(new InstallmentOutput());

        public Task CreateInstallments(SelectedInstallment selectedInstallment)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// This returns the empty string for any installmentCount, including zero or negative
        /// values.
        /// </summary>
        public Task<string> ValidateInstallments(string contractAccount, int installmentCount)
            => Task.FromResult(string.Empty);
        public Task<JalsariaBillHistoryList> GetJalsariaBillHistory(string contractAccount, string startDate, string endDate)
            => Task.FromResult(new JalsariaBillHistoryList());

        /// <summary>
        /// Because this method is not async, it throws at the call itself, before any task exists;
        /// this matters to a caller that stores the task and awaits it later.
        /// </summary>
        public Task<PaymentInfoResponse> GetPaymentInfo(string contractAccount)
        {
            throw new NotImplementedException();
        }

        public Task<PaymentProfileResponse> GetPaymentProfiles(string username)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Because this method is async and contains no await, the exception is captured in a
        /// returned faulted task and is raised only when that task is awaited; the methods below
        /// behave the same way.
        /// </summary>
        public async Task<PaymentResponse> PostPayment(PaymentRequest paymentRequest)
        {
            throw new NotImplementedException();
        }

        public async Task<PaymentResponse> EditPayment(EditPaymentRequest paymentRequest)
        {
            throw new NotImplementedException();
        }

        public async Task<AutoPayEnrollResponse> PostAutoPay(AutoPayEnrollRequest autoPayEnrollRequest)
        {
            throw new NotImplementedException();
        }

        public async Task<AutoPayEnrollResponse> EditAutoPay(AutoPayEnrollRequest autoPayEnrollRequest)
        {
            throw new NotImplementedException();
        }

        public async Task<AutoPayCancelResponse> CancelAutoPay(AutoPayCancelRequest autoPayCancelRequest)
        {
            throw new NotImplementedException();
        }

        public async Task<PaymentCancelResponse> CancelPayment(PaymentCancelRequest paymentCancelRequest)
        {
            throw new NotImplementedException();
        }

        public async Task<AutoPayAllResponse> GetAutoPayAllResponses()
        {
            throw new NotImplementedException();
        }
    }
}
