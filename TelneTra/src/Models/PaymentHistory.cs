/*
 * Maps the payments list into PendingPayment objects whose raw string fields come straight from
 * JSON. FormattedPaymentDate and FormattedPaymentMethod are settable properties outside the
 * contract, so they must be filled after deserialization. FormattedAmount, by contrast, is
 * computed on every read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class PaymentHistory
    {
        /// <summary>
        /// Named PendingPayments in C# but read from the payments key. It stays null when that key
        /// is missing.
        /// </summary>
        [DataMember(Name = "payments")]
        public List<PendingPayment> PendingPayments
        { get; set; }
    }

    [DataContract]
    public class PendingPayment
    {

        [DataMember(Name = "paymentID")]
        public string PaymentID
        { get; set; }

        [DataMember(Name = "paymentAccount")]
        public string PaymentAccount
        { get; set; }

        [DataMember(Name = "paymentMode")]
        public string PaymentMode
        { get; set; }

        [DataMember(Name = "paymentEntryDate")]
        public string PaymentEntryDate
        { get; set; }

        [DataMember(Name = "paymentDate")]
        public string PaymentDate
        { get; set; }

        [DataMember(Name = "invoicedAmount")]
        public string InvoicedAmount
        { get; set; }

        [DataMember(Name = "paymentAmount")]
        public string PaymentAmount
        { get; set; }

        [DataMember(Name = "paymentStatus")]
        public string PaymentStatus
        { get; set; }

        [DataMember(Name = "payerName")]
        public string PayerName
        { get; set; }

        [DataMember(Name = "paySource")]
        public string PaySource
        { get; set; }


        [DataMember(Name = "confirmCode")]
        public string ConfirmCode
        { get; set; }

        [DataMember(Name = "comment")]
        public string Comment
        { get; set; }

        [DataMember(Name = "paymentNote")]
        public string PaymentNote
        { get; set; }

        [DataMember(Name = "cardType")]
        public string CardType
        { get; set; }


        //// Calculated Property value following
        public string FormattedPaymentDate
        {
            // Not a data member, so it stays null after deserialization until set.
            get;
            set;
        }

        /// <summary>
        /// Same rule as PaymentHistoryItem.FormattedAmount, applied to PaymentAmount: null or empty
        /// gives "N/A", "-40.10" gives "-$40.10 CR", and "40.10" gives "$40.10".
        /// </summary>
        public string FormattedAmount
        {
            get
            {
                var formattedText = "N/A";

                if(!string.IsNullOrEmpty(PaymentAmount))
                {
                    if(PaymentAmount.Contains("-"))
                    {
                        formattedText = "-$" + PaymentAmount.Remove(0,1) + " CR";
                    }
                    else
                    {
                        formattedText = "$" + PaymentAmount;
                    }
                }


                return formattedText;
            }
        }

        /// <summary>
        /// Not a data member; it stays null until something sets it.
        /// </summary>
        public string FormattedPaymentMethod { get; set; }
    }
}
