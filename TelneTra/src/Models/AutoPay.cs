/*
 * Defines the data shapes for recurring automatic payment calls and one-off payment calls. The
 * [DataContract] classes map C# properties onto fixed JSON key names for get, enroll, cancel and
 * payment requests and their responses. The unattributed classes further down carry screen state
 * such as Xamarin.Forms images, colors and commands. Every contract value, including amounts,
 * dates and counts, is a string, so parsing and formatting happen outside these types. No class
 * here contains logic; they only carry values between service calls and views.
 */
using System;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
   /// <summary>
   /// Request body naming the recurring profile to read. The property is called RecurringPaymentId
   /// but is sent under the key recurringProfileToken. Renaming the property leaves the JSON
   /// unchanged, while editing the Name string changes the key.
   /// </summary>
   [DataContract]
    public class AutoPayGetRequest    
    {
        [DataMember(Name = "recurringProfileToken")]
        public string RecurringPaymentId { get; set; }
    }

    /// <summary>
    /// Recurring profile returned by a get call. It carries the same keys as AutoPayEnrollRequest
    /// except the start date, which arrives here as paymentStartDate.
    /// </summary>
    [DataContract]
    public class AutoPayGetResponse    
    {
        [DataMember(Name = "recurringProfileToken")]
        public string RecurringPaymentId
        { get; set; }

        [DataMember(Name = "accountNumber")]
        public string AccountNumber
        { get; set; }

        /// <summary>
        /// Uses the same paymentProfileToken key as PaymentProfileId on the enroll and payment
        /// requests; only the C# name differs.
        /// </summary>
        [DataMember(Name = "paymentProfileToken")]
        public string PaymentId
        { get; set; }

        [DataMember(Name = "paymentStartDate")]
        public string PaymentStartDate
        { get; set; }

        [DataMember(Name = "paymentPeriodSetting")]
        public string PaymentPeriodSetting
        { get; set; }

        [DataMember(Name = "paymentEndDate")]
        public string PaymentEndDate
        { get; set; }

        /// <summary>
        /// Text like every other field. When the key is missing, deserialization leaves the
        /// property null rather than zero.
        /// </summary>
        [DataMember(Name = "numberOfPayments")]
        public string NumberOfPayments
        { get; set; }

        [DataMember(Name = "paymentOption")]
        public string PaymentOption
        { get; set; }

        [DataMember(Name = "paymentAmount")]
        public string PaymentAmount
        { get; set; }

        [DataMember(Name = "maxPaymentAmount")]
        public string MaxPaymentAmount
        { get; set; }

        [DataMember(Name = "autoPaySchedule")]
        public string AutoPaySchedule
        { get; set; }

        [DataMember(Name = "autoNumberOfDays")]
        public string AutoNumberOfDays
        { get; set; }

        [DataMember(Name = "fixedPaySchedule")]
        public string FixedPaySchedule
        { get; set; }

        [DataMember(Name = "fixedWeeklyDay")]
        public string FixedWeeklyDay
        { get; set; }

        [DataMember(Name = "fixedMonthlyDay")]
        public string FixedMonthlyDay
        { get; set; }
    }

    /// <summary>
    /// Body of an enroll call. Apart from the start date key, its keys match AutoPayGetResponse,
    /// including recurringProfileToken.
    /// </summary>
    [DataContract]
    public class AutoPayEnrollRequest    
    {
        [DataMember(Name = "paymentProfileToken")]
        public string PaymentProfileId
        { get; set; }

        [DataMember(Name = "accountNumber")]
        public string AccountNumber
        { get; set; }

        [DataMember(Name = "recurringProfileToken")]
        public string RecurringPaymentId
        { get; set; }

        /// <summary>
        /// Serialized as recurringPaymentStartDate, not the paymentStartDate key used by
        /// AutoPayGetResponse. A value moved between the two types has to be copied property to
        /// property, because raw JSON keys will not line up.
        /// </summary>
        [DataMember(Name = "recurringPaymentStartDate")]
        public string PaymentStartDate
        { get; set; }

        [DataMember(Name = "paymentEndDate")]
        public string PaymentEndDate
        { get; set; }

        [DataMember(Name = "paymentPeriodSetting")]
        public string PaymentPeriodSetting
        { get; set; }

        [DataMember(Name = "numberOfPayments")]
        public string NumberOfPayments
        { get; set; }

        [DataMember(Name = "paymentOption")]
        public string PaymentOption
        { get; set; }

        [DataMember(Name = "paymentAmount")]
        public string PaymentAmount
        { get; set; }

        [DataMember(Name = "maxPaymentAmount")]
        public string MaxPaymentAmount
        { get; set; }

        [DataMember(Name = "autoPaySchedule")]
        public string AutoPaySchedule
        { get; set; }

        [DataMember(Name = "autoNumberOfDays")]
        public string AutoNumberOfDays
        { get; set; }

        [DataMember(Name = "fixedPaySchedule")]
        public string FixedPaySchedule
        { get; set; }

        [DataMember(Name = "fixedWeeklyDay")]
        public string FixedWeeklyDay
        { get; set; }

        [DataMember(Name = "fixedMonthlyDay")]
        public string FixedMonthlyDay
        { get; set; }
    }

    /// <summary>
    /// Enroll result. It carries requestID with a capital D, the same spelling as
    /// AutoPayCancelResponse.
    /// </summary>
    [DataContract]
    public class AutoPayEnrollResponse
    {
        [DataMember(Name = "accountNumber")]
        public string AccountNumber
        { get; set; }

        [DataMember(Name = "recurringProfileToken")]
        public string RecurringPaymentId
        { get; set; }

        [DataMember(Name = "requestID")]
        public string RequestId
        { get; set; }

        [DataMember(Name = "message")]
        public string Message
        { get; set; }
    }

    /// <summary>
    /// Unlike the other requests, it identifies the caller by ssoToken with a transType and a utc
    /// string rather than by an account number. All three values are plain text.
    /// </summary>
    [DataContract]
    public class AutoPayAllRequest
    {
        [DataMember(Name = "ssoToken")]
        public string SsoToken
        { get; set; }

        [DataMember(Name = "transType")]
        public string TransType
        { get; set; }

        [DataMember(Name = "utc")]
        public string UTC
        { get; set; }
    }

    /// <summary>
    /// Needs both the account number and the recurring token. AutoPayCancelResponse returns both,
    /// plus RequestId and Message.
    /// </summary>
    [DataContract]
    public class AutoPayCancelRequest    
    {
        [DataMember(Name = "accountNumber")]
        public string AccountNumber
        { get; set; }

        [DataMember(Name = "recurringProfileToken")]
        public string RecurringPaymentId
        { get; set; }
    }

    [DataContract]
    public class AutoPayCancelResponse    
    {
        [DataMember(Name = "recurringProfileToken")]
        public string RecurringPaymentId
        { get; set; }

        [DataMember(Name = "requestID")]
        public string RequestId
        { get; set; }

        [DataMember(Name = "accountNumber")]
        public string AccountNumber
        { get; set; }

        [DataMember(Name = "message")]
        public string Message
        { get; set; }
    }

    /// <summary>
    /// One-off payment body keyed by contractAccount, not the accountNumber key used by the AutoPay
    /// contracts. The amount and date must already be formatted strings.
    /// </summary>
    [DataContract]
    public class PaymentRequest    
    {
        [DataMember(Name = "contractAccount")]
        public string ContractAccount
        { get; set; }

        [DataMember(Name = "paymentProfileToken")]
        public string PaymentProfileId
        { get; set; }
        
        [DataMember(Name = "paymentType")]
        public string PaymentType
        { get; set; }

        [DataMember(Name = "paymentAmount")]
        public string PaymentAmount
        { get; set; }

        [DataMember(Name = "paymentDate")]
        public string PaymentDate
        { get; set; }

        [DataMember(Name = "payerName")]
        public string PayerName
        { get; set; }
    }

    /// <summary>
    /// Points at an existing payment through paymentID together with contractAccount, and carries a
    /// date, an amount and a profile token alongside it.
    /// </summary>
    [DataContract]
    public class EditPaymentRequest   
    {
        [DataMember(Name = "contractAccount")]
        public string ContractAccount
        { get; set; }

        [DataMember(Name = "paymentID")]
        public string PaymentID
        { get; set; }

        [DataMember(Name = "paymentDate")]
        public string PaymentDate
        { get; set; }

        [DataMember(Name = "paymentAmount")]
        public string PaymentAmount
        { get; set; }

        [DataMember(Name = "paymentProfileToken")]
        public string PaymentProfileId
        { get; set; }
    }

    /// <summary>
    /// Keyed by paymentID, paymentType and contractAccount; it has no profile token or amount.
    /// </summary>
    [DataContract]
    public class PaymentCancelRequest    
    {
        [DataMember(Name = "paymentID")]
        public string PaymentId
        { get; set; }

        [DataMember(Name = "paymentType")]
        public string PaymentType
        { get; set; }

        [DataMember(Name = "contractAccount")]
        public string ContractAccount
        { get; set; }
    }

    /// <summary>
    /// Has no [DataContract], so it is outside the data contract format. It pairs a Xamarin.Forms
    /// ImageSource with text for display.
    /// </summary>
    public class NativePaymentMethodDetails
    {
        public Xamarin.Forms.ImageSource Source { get; set; }
        public string Type { get; set; }
        public string Details { get; set; }
        public string MaskedPayAccountNumber { get; set; }
    }

    /// <summary>
    /// Screen state for a single payment. Amounts and dates are preformatted strings, mixed with
    /// boolean flags for autopay and edit modes.
    /// </summary>
    public class NativePaymentDetails
    {
        public string PaymentAmount { get; set; }
        public string PaymentDate { get; set; }
        public string ErrorReason { get; set; }
        public string PaymentProfileId { get; set; }
        public string PaymentMethodDescription { get; set; }
        /// <summary>
        /// A plain stored value, not computed from PaymentMethodDescription, so whoever fills this
        /// object has to set both.
        /// </summary>
        public string FormattedPaymentMethodDescription
        {
            get;
            set;
        }
        public string AccountType { get; set; }
        public Xamarin.Forms.ImageSource PaymentIcon { get; set; }
        public string DueDateText { get; set; }
        public bool AutoPaySelected { get; set; }
        public bool IsBankPayScheduled { get; set; }
        public string PaymentId { get; set; }
        public string CardType { get; set; }
        public bool EditingScheduledPayment { get; set; }
        public bool HasPaymentMethods { get; set; }
        public string CurrentCharges { get; set; }
        public string TotalAmountDue { get; set; }
        public string PastDueBalance { get; set; }
        public bool AutoPayEnrolled { get; set; }
    }

    /// <summary>
    /// One instance holds both the chosen schedule values and result fields such as the failure
    /// flags, PaymentFailureReason and ConfirmationNumber. Nothing here clears the result fields,
    /// so a reused instance keeps them until they are set again.
    /// </summary>
    public class AutoPaymentDetails
    {
        public string PaymentStartDate { get; set; }
        public string AccountType { get; set; }
        public string CardType { get; set; }
        public string PaymentProfileId { get; set; }
        public string RecurringPaymentId { get; set; }
        public string PaymentMethodDescription { get; set; }
        /// <summary>
        /// Stored separately from PaymentMethodDescription; nothing derives one from the other.
        /// </summary>
        public string FormattedPaymentMethodDescription
        {
            get;
            set;
        }
        public string DueDateText { get; set; }
        public bool ConvenientBillPaySelected { get; set; }
        public string AutoPayBudgetAmount { get; set; }
        public string AutoPaySchedule { get; set; }
        public string AutoPaySetDays { get; set; }
        public string PreviousPaymentProfileId { get; set; }
        public Xamarin.Forms.ImageSource PaymentIcon { get; set; }
        public bool AutoPayEnrollFailed { get; set; }
        public bool ShowConvenientBillPay { get; set; }
        public bool ConvenientBillPayFailed { get; set; }
        public bool EditAutoPay { get; set; }
        public bool SetupAutoPay { get; set; }
        public string TotalAmountDue { get; set; }
        public string NextBillingDate { get; set; }
        public string PaymentMethod { get; set; }
        public string PaymentFailureReason { get; set; }
        public string ConfirmationNumber { get; set; }
    }

    /// <summary>
    /// Row model for a list of payment methods. Command holds the ICommand the row exposes.
    /// ExpirationDateStyle and the two expiration flags are not derived from ExpirationDate here,
    /// so the code building the row must set them.
    /// </summary>
    public class PaymentListViewItem
    {
        public string PaymentProfileId { get; set; }
        public string PaymentIdEncrypted { get; set; }
        public string ProfileName { get; set; }
        public Xamarin.Forms.ImageSource PaymentIcon { get; set; }
        public string AccountType { get; set; }
        public string CardType { get; set; }
        public string MaskedPayAccountNumber { get; set; }
        public string FormattedPaymentMethodDescription
        {
            get;
            set;
        }
        public string FormattedDescription { get; set; }
        public string ExpirationDate { get; set; }
        public Xamarin.Forms.Color ExpirationDateStyle { get; set; }
        public bool ShowExpirationWarning { get; set; }
        public bool ShowExpirationError { get; set; }
        public System.Windows.Input.ICommand Command { get; set; }
        public string DateAdded { get; set; }
    }

    /// <summary>
    /// Result of a one-off payment, with optional autopay fields. Its EditingSchedulePayment
    /// differs in spelling from EditingScheduledPayment on NativePaymentDetails, and C# treats them
    /// as unrelated names.
    /// </summary>
    public class NativePayResult
    {
        public string PaymentId { get; set; }
        public bool AutoPayEnrolled { get; set; }
        public string PaymentMethod { get; set; }
        public string PaymentDate { get; set; }
        public string ConfirmationNumber { get; set; }
        public string PaymentAmount { get; set; }
        public string PaymentFailureReason { get; set; }
        public bool IsAutoPaySelected { get; set; }
        public string AutoPayBudget { get; set; }
        public string AutoPayScheduleText { get; set; }
        public string AutoPayStartDate { get; set; }
        public string TotalAmountDue { get; set; }
        public string CurrentCharges { get; set; }
        public string PastDueBalance { get; set; }
        public string DueDate { get; set; }
        public bool EditingSchedulePayment { get; set; }
        public string PaymentProfileId { get; set; }
        public string AccountType { get; set; }
        public string CardType { get; set; }
        public Xamarin.Forms.ImageSource PaymentIcon { get; set; }
        public string PaymentMethodDescription { get; set; }
        public string FormattedPaymentMethodDescription
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Outcome of an autopay setup. AutopayEnrollFailed is spelled differently from
    /// AutoPaymentDetails.AutoPayEnrollFailed, so copying between the two needs an explicit
    /// assignment.
    /// </summary>
    public class AutoPayResult
    {
        public string PaymentMethod { get; set; }
        public string AutoPayScheduleText { get; set; }
        public string AutoPayBudget { get; set; }
        public string AutoPayStartDate { get; set; }
        public string PaymentDate { get; set; }
        public string PaymentAmount { get; set; }
        public string PaymentFailureReason { get; set; }
        public string ConfirmationNumber { get; set; }
        public bool ConvenientBillPaySelected { get; set; }
        public bool AutopayEnrollFailed { get; set; }
        public bool ConvenientBillPayFailed { get; set; }
    }

    /// <summary>
    /// Holds only the schedule and set-days pair that AutoPaymentDetails carries as AutoPaySchedule
    /// and AutoPaySetDays. The property here is spelled AutopaySchedule.
    /// </summary>
    public class AutoPayData
    {
        public string AutopaySchedule { get; set; }
        public string AutoPaySetDays { get; set; }
    }
}
