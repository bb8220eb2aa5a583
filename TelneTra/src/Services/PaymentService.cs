/*
 * Stateless client for the payment back end. Each method builds a URL from a Constants base plus a
 * path segment or query string, serializes any request body with Json.NET, and hands both to the
 * shared HttpClientService.Client, returning what that client returns. Calls are independent and
 * need no particular order. Only GetPaymentInfo and GetPendingPayments catch exceptions, turning
 * any exception into a null result; every other method adds no handling of its own. The bill-pay
 * and autopay URLs are each reused with different HTTP verbs, so the verb, not the URL, decides
 * whether a call creates, edits, cancels or reads.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelneTra.Models;

namespace TelneTra.Services
{
    public class PaymentService : IPaymentService
    {

        public async Task<CreateSSOLoginSessionResponse> CreateAuthSession(string username, string authProvider)
        {
            var bodyString = JsonConvert.SerializeObject(
                new CreateSSOLoginSessionRequest
                {
                    Username = username,
                    AuthenticationProvider = "okta"
                });
            var url = Constants.JalsariaSSOLogin;
            return await HttpClientService.Client.PostItem<CreateSSOLoginSessionResponse>(bodyString, url);
        }

        public async Task<UnauthBPEnrollResponse> CreateUnauthSession(string ca)
        {
            // An anonymous object is serialized, so the JSON key is exactly contractAccount, e.g.
            // {"contractAccount":"123"}.
            var bodyString = JsonConvert.SerializeObject(new
            {
                contractAccount = ca
            });
            var url = Constants.UnauthBPEnroll;
            return await HttpClientService.Client.PostItem<UnauthBPEnrollResponse>(bodyString, url);
        }

        public async Task<PaymentInfoResponse> GetPaymentInfo(string contractAccount)
        {
            try
            {
                var url = Constants.PaymentInfo + "?contractAccount=" + contractAccount;
                return await HttpClientService.Client.GetItem<PaymentInfoResponse>(url);
            }
            catch (Exception e)
            {
                // Any exception from the request is swallowed and surfaces as a null result, so
                // callers must check for null rather than catch.
                return null;
            }
        }

        public async Task<PaymentStatusResponse> GetPaymentStatus(string username, string contractAccount, string authProvider)
        {
            // The account goes in the path and the provider in the query: account 123 and provider
            // X give PaymentStatus/123?authProvider=X.
            var url = Constants.PaymentStatus + "/" + contractAccount + "?authProvider=" + authProvider;
            return await HttpClientService.Client.GetItem<PaymentStatusResponse>(url);
        }

        public async Task<PendingPaymentsResponse> GetPendingPayments(string contractAccount)
        {
            try
            {
                var url = Constants.PendingPayments + "?contractAccount=" + contractAccount;
                return await HttpClientService.Client.GetItem<PendingPaymentsResponse>(url);
            }
            catch (Exception e)
            {
                // Handles failure the same way as GetPaymentInfo: a failed request returns null.
                return null;
            }
        }

        public async Task<PaymentHistoryList> GetPaymentHistory(string contractAccount, string dateFormat)
        {
            // dateFormat is passed through to the server as a query value; no date formatting
            // happens on this side.
            var url = Constants.PaymentHistory + "/" + contractAccount + "?dateFormat=" + dateFormat;
            return await HttpClientService.Client.GetItem<PaymentHistoryList>(url);
        }

        public async Task<PaymentArrangementsEligibility> GetPaymentArrangementsEligibility(string contractAccount, string channelType)
        {
            var url = Constants.PaymentArrangementsEligibility + "/" + contractAccount + "?channelType=" + channelType;
            return await HttpClientService.Client.GetItem<PaymentArrangementsEligibility>(url);
        }

        public async Task<PaymentDeferralResponse> GetPaymentDeferral(string contractAccount)
        {
            // The account goes in the path of this GET, while PostPaymentDeferral posts to the
            // bare PaymentDeferral URL.
            var url = Constants.PaymentDeferral + "/" + contractAccount;
            return await HttpClientService.Client.GetItem<PaymentDeferralResponse>(url);
        }

        /// <summary>
        /// The caller awaits completion, and an exception reaches it; the response is discarded.
        /// </summary>
        public async Task PostPaymentDeferral(PaymentDeferralRequest paymentDeferralRequest)
        {
            var url = Constants.PaymentDeferral;
            var bodyString = JsonConvert.SerializeObject(paymentDeferralRequest);
            await HttpClientService.Client.PostItem<PaymentDeferralPostResponse>(bodyString, url);
        }

        public async Task<MinimumPaymentOffer> GetMinimumPaymentOffer(string contractAccount, string channel)
        {
            // Reads the offer at MinimumPayment/{account}?channel=...; PostMinimumPaymentOffer
            // posts to the same base without the account segment.
            var url = Constants.MinimumPayment + "/" + contractAccount + "?channel=" + channel;
            return await HttpClientService.Client.GetItem<MinimumPaymentOffer>(url);
        }

        /// <summary>
        /// Like PostPaymentDeferral, the caller awaits completion; the response is discarded.
        /// </summary>
        public async Task PostMinimumPaymentOffer(MinimumPaymentRequest minimumPaymentRequest)
        {
            var url = Constants.MinimumPayment;
            var bodyString = JsonConvert.SerializeObject(minimumPaymentRequest);
            await HttpClientService.Client.PostItem<MinimumPaymentOfferResponse>(bodyString, url);
        }

        public async Task QueueMinimumPayment(string contractAccount, MinPayPaymentRequest minPayPaymentRequest)
        {
            // Serializes minPayPaymentRequest as the whole body and awaits the post, so a failure
            // reaches the caller; no response body is returned.
            var url = Constants.QueueMinimumPayment;
            var bodyString = JsonConvert.SerializeObject(minPayPaymentRequest);
            await HttpClientService.Client.PostItem<MinPayPaymentRequest>(bodyString, url);
        }

        public async Task<PreviewInstallmentList> PreviewInstallments(string contractAccount, string maxInstallments)
        {
            // maxInstallments is a string appended to the query as given, so account 123 with 6
            // gives PreviewInstallments/123?maxInstallments=6.
            var url = Constants.PreviewInstallments + "/" + contractAccount + "?maxInstallments=" + maxInstallments;
            return await HttpClientService.Client.GetItem<PreviewInstallmentList>(url);
        }

        public async Task<InstallmentOutput> GetInstallmentsHistory(string contractAccount)
        {
            // History is read with the account in the path; CreateInstallments posts the chosen
            // plan to a separate CreateInstallments URL.
            var url = Constants.InstallmentsHistory + "/" + contractAccount;
            return await HttpClientService.Client.GetItem<InstallmentOutput>(url);
        }

        /// <summary>
        /// The caller awaits completion; the CreateInstallmentParent response is discarded.
        /// </summary>
        public async Task CreateInstallments(SelectedInstallment selectedInstallment)
        {
            var url = Constants.CreateInstallments;
            var bodyString = JsonConvert.SerializeObject(selectedInstallment);
            await HttpClientService.Client.PostItem<CreateInstallmentParent>(bodyString, url);
        }

        public async Task<JalsariaBillHistoryList> GetJalsariaBillHistory(string contractAccount, string startDate, string endDate)
        {
            // All three values go into the query in this order; startDate and endDate are strings,
            // so their format is whatever the caller supplies.
            var url = Constants.JalsariaBillHistory + "?contractAccount=" + contractAccount + "&startDate=" + startDate + "&endDate=" + endDate;
            return await HttpClientService.Client.GetItem<JalsariaBillHistoryList>(url);
        }

        public async Task<PaymentProfileResponse> GetPaymentProfiles(string username)
        {
            // Wallet profiles are looked up by username in the path, not by contract account.
            var url = Constants.NativePaymentWallet + "/" + username;
            return await HttpClientService.Client.GetItem<PaymentProfileResponse>(url);
        }

        public async Task<PaymentResponse> PostPayment(PaymentRequest paymentRequest)
        {
            var url = Constants.NativeBillPay;
            var bodyString = JsonConvert.SerializeObject(paymentRequest);
            // Uses PostPaymentItem rather than PostItem; the NativeBillPay URL is shared with
            // EditPayment (PUT) and CancelPayment (DELETE).
            return await HttpClientService.Client.PostPaymentItem<PaymentResponse>(bodyString, url);
        }

        public async Task<PaymentResponse> EditPayment(EditPaymentRequest paymentRequest)
        {
            var url = Constants.NativeBillPay;
            var bodyString = JsonConvert.SerializeObject(paymentRequest);
            // Uses the same NativeBillPay URL as PostPayment, but sends a PUT through
            // PutPaymentItem, so the verb marks this call as an edit.
            return await HttpClientService.Client.PutPaymentItem<PaymentResponse>(bodyString, url);
        }

        public async Task<AutoPayEnrollResponse> PostAutoPay(AutoPayEnrollRequest autoPayEnrollRequest)
        {
            var bodyString = JsonConvert.SerializeObject(autoPayEnrollRequest);
            var url = Constants.NativePaymentAutopay;
            // Enrollment is a POST to NativePaymentAutopay; EditAutoPay, CancelAutoPay and
            // GetAutoPayAllResponses reuse that URL with PUT, DELETE and GET.
            return await HttpClientService.Client.PostItem<AutoPayEnrollResponse>(bodyString, url);
        }

        public async Task<AutoPayEnrollResponse> EditAutoPay(AutoPayEnrollRequest autoPayEnrollRequest)
        {
            var bodyString = JsonConvert.SerializeObject(autoPayEnrollRequest);
            var url = Constants.NativePaymentAutopay;
            // Takes the same request type as PostAutoPay; only the PUT verb separates an edit from
            // an enrollment.
            return await HttpClientService.Client.PutItem<AutoPayEnrollResponse>(bodyString, url);
        }

        public async Task<AutoPayCancelResponse> CancelAutoPay(AutoPayCancelRequest autoPayCancelRequest)
        {
            var bodyString = JsonConvert.SerializeObject(autoPayCancelRequest);
            var url = Constants.NativePaymentAutopay;
            // DeleteItem is given a JSON body here, so the cancel request travels in the body of
            // the DELETE rather than in the URL.
            return await HttpClientService.Client.DeleteItem<AutoPayCancelResponse>(bodyString, url);
        }

        public async Task<PaymentCancelResponse> CancelPayment(PaymentCancelRequest paymentCancelRequest)
        {
            var bodyString = JsonConvert.SerializeObject(paymentCancelRequest);
            var url = Constants.NativeBillPay;
            // Cancels a bill payment with a DELETE that carries the serialized request as its
            // body, on the same URL used to create and edit payments.
            return await HttpClientService.Client.DeleteItem<PaymentCancelResponse>(bodyString, url);
        }

        public async Task<AutoPayAllResponse> GetAutoPayAllResponses()
        {
            var url = Constants.NativePaymentAutopay;
            // Sends a GET on the autopay URL with no account or user parameter.
            return await HttpClientService.Client.GetItem<AutoPayAllResponse>(url);
        }
    }
}
