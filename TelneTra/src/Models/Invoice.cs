/*
 * Models invoice JSON. InvoiceItem is one entry, with string dates and amounts plus two app-set
 * flags outside the contract. Invoice groups a header, bill details and a message.
 * FormattedTotalAmountDue turns the raw amount into currency text and marks negative amounts as
 * credit.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class InvoiceItem
    {
        [DataMember(Name = "invoiceNumber")]
        public string InvoiceNumber { get; set; }
        [DataMember(Name = "issueDate")]
        public string IssueDate { get; set; }
        [DataMember(Name = "dueDate")]
        public string DueDate { get; set; }
        [DataMember(Name = "totalAmount")]
        public string TotalAmountDue { get; set; }
        [DataMember(Name = "isPV")]
        public string IsPV { get; set; }
        [DataMember(Name = "isBudgetBilling")]
        public string IsBudgetBilling { get; set; }
        /// <summary>
        /// ShowDigitalBill and IsLatest lack [DataMember], so serialization skips them and only the
        /// app sets them.
        /// </summary>
        public bool ShowDigitalBill { get; set; }
        public bool IsLatest { get; set; }
        #region Formtting Properties
        public string FormattedTotalAmountDue
        {
            // Null or empty input gives "N/A". A "-" anywhere in the value sends it down the
            // credit path, where Remove(0, 1) drops the first character: "-12.5" becomes "12.5",
            // formats with the current culture's currency pattern ("$12.50" under en-US), and
            // yields "-$12.50 CR". An unparsable remainder such as "abc" gives "-$abc CR".
            // Otherwise "40" gives "$40.00", and unparsable text is shown after a "$".
            get
            {
                string formattedAmt = "N/A";
                if (!string.IsNullOrEmpty(TotalAmountDue))
                {
                    if (TotalAmountDue.Contains("-"))
                    {
                        string tempString = TotalAmountDue.Remove(0, 1);
                        if(double.TryParse(tempString, out double amount))
                        {
                            formattedAmt = "-" + string.Format("{0:c}", amount) + " CR";
                        }
                        else
                        {
                            formattedAmt = "-$" + tempString + " CR";
                        }
                    }
                    else
                    {
                        if (double.TryParse(TotalAmountDue, out double amount))
                        {
                            formattedAmt = string.Format("{0:c}", amount);
                        }
                        else
                        {
                            formattedAmt = "$" + TotalAmountDue;
                        }
                    }
                }
                return formattedAmt;
            }
        }
        #endregion
    }
    [DataContract]
    public class Invoice
    {
        [DataMember(Name = "invoiceHeader")]
        public InvoiceHeader InvoiceHeader { get; set; }
        [DataMember(Name = "invoiceBillDetails")]
        public InvoiceBillDetails InvoiceBillDetails { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
