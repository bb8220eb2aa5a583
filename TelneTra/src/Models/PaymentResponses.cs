using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    /// <summary>
    /// This is a request body sent to the server, not a response, even though the file groups it
    /// with responses.
    /// </summary>
    [DataContract]
    public class CreateSSOLoginSessionRequest
    {
        [DataMember(Name = "username")]
        public string Username { get; set; }
        [DataMember(Name = "authenticationProvider")]
        public string AuthenticationProvider { get; set; }
    }

    [DataContract]
    public class PaymentInfoResponse
    {
        [DataMember(Name = "paymentInfo")]
        public PaymentInfo PaymentInfo { get; set; }
    }

    [DataContract]
    public class PaymentStatusResponse
    {
        /// <summary>
        /// The flag is a string, so compare its text rather than treating it as a bool.
        /// </summary>
        [DataMember(Name = "hasRecurringPayment")]
        public string HasRecurringPayment { get; set; }
    }

    [DataContract]
    public class PendingPaymentsResponse
    {
        /// <summary>
        /// The count and the total arrive as strings and are not checked against the entries in
        /// PaymentHistory.
        /// </summary>
        [DataMember(Name = "pendingPaymentsCount")]
        public string PendingPaymentsCount { get; set; }
        [DataMember(Name = "pendingPaymentsTotal")]
        public string PendingPaymentsTotal { get; set; }
        [DataMember(Name = "paymentHistory")]
        public PaymentHistory PaymentHistory { get; set; }
    }

    [DataContract]
    public class PaymentHistoryList
    {
        [DataMember(Name = "payments")]
        public List<PaymentHistoryItem> Payments { get; set; }
    }

    [DataContract]
    public class JalsariaBillHistoryList
    {
        [DataMember(Name = "bills")]
        public List<JalsariaHistoryItem> Bills { get; set; }
    }

    [DataContract]
    public class PaymentProfileResponse
    {
        [DataMember(Name = "payProfileList")]
        public List<PayProfile> PayProfileList { get; set; }
    }

    [DataContract]
    public class PaymentResponse
    {
        [DataMember(Name = "confirmationCode")]
        public string ConfirmationCode { get; set; }
    }

    [DataContract]
    public class PaymentCancelResponse
    {
        /// <summary>
        /// This has the same shape as PaymentResponse, so only the type tells a cancel apart from a
        /// payment.
        /// </summary>
        [DataMember(Name = "confirmationCode")]
        public string ConfirmationCode { get; set; }
    }

    [DataContract]
    public class AutoPayAllResponse
    {
        /// <summary>
        /// The list element type is AutoPayGetResponse, not a separate profile class.
        /// </summary>
        [DataMember(Name = "recurringProfileList")]
        public List<AutoPayGetResponse> RecurringProfileList { get; set; }
    }
}
