/*
 * Models the installment-plan JSON in three groups, each reached through wrapper objects that
 * mirror the nesting of the reply. SelectedInstallment is the request carrying a count, channel
 * and account. A create reply goes parent, then output, then one CreateInstallment, then its list
 * of details. A history reply goes parent, then output, then a list of Installment, each with
 * InstallmentItem entries. A preview reply is a list of PreviewInstallment that reuses
 * InstallmentItem. Most property names differ from their wire keys, so the Name strings decide the
 * binding.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class SelectedInstallment
    {
        [DataMember(Name = "numInstallments")]
        public string InstallmentCount { get; set; }
        [DataMember(Name = "channel")]
        public string Channel { get; set; }
        [DataMember(Name = "contractAccount")]
        public string ContractAccount { get; set; }
    }
    #region Create Api Objects
    [DataContract]
    public class CreateInstallmentParent
    {
        [DataMember(Name = "createInstallmentsOutput")]
        public CreateInstallmentOutput CreateInstallmentOutput { get; set; }
    }
    [DataContract]
    public class CreateInstallmentOutput
    {
        /// <summary>
        /// Although the key installments is plural, it binds to a single CreateInstallment object,
        /// not a list.
        /// </summary>
        [DataMember(Name = "installments")]
        public CreateInstallment Installment { get; set; }
    }
    [DataContract]
    public class CreateInstallment
    {
        [DataMember(Name = "totalAmount")]
        public string Total { get; set; }
        [DataMember(Name = "installDetails")]
        public List<CreateInstallmentDetails> Details { get; set; }
    }
    [DataContract]
    public class CreateInstallmentDetails
    {
        /// <summary>
        /// Counts, sequence numbers and amounts all arrive as strings and must be parsed before any
        /// arithmetic.
        /// </summary>
        [DataMember(Name = "numRequested")]
        public string InstallmentCount { get; set; }
        [DataMember(Name = "installmentSequence")]
        public string Sequence { get; set; }
        [DataMember(Name = "amount")]
        public string Amount { get; set; }
    }
    #endregion
    #region Installment History Objects
    /// <summary>
    /// Both the history Installment and PreviewInstallment use this type for their items, so
    /// changing a Name here changes how both replies bind.
    /// </summary>
    [DataContract]
    public class InstallmentItem
    {
        [DataMember(Name = "number")]
        public string Number { get; set; }
        [DataMember(Name = "amountTotal")]
        public string Total { get; set; }
        [DataMember(Name = "amount")]
        public string Amount { get; set; }
        [DataMember(Name = "amountUnpaid")]
        public string Unpaid { get; set; }
        [DataMember(Name = "dueDate")]
        public string DueDate { get; set; }
    }
    [DataContract]
    public class Installment
    {
        [DataMember(Name = "status")]
        public string Status { get; set; }
        [DataMember(Name = "items")]
        public List<InstallmentItem> Items { get; set; }
    }
    [DataContract]
    public class InstallmentsParent
    {
        [DataMember(Name = "installmentsOutput")]
        public InstallmentOutput InstallmentsOutput { get; set; }
    }
    [DataContract]
    public class InstallmentOutput
    {
        [DataMember(Name = "installments")]
        public List<Installment> Installments { get; set; }
    }
    #endregion
    #region Preview Installment Objects
    [DataContract]
    public class PreviewInstallment
    {
        [DataMember(Name = "installmentNumber")]
        public string Number { get; set; }
        [DataMember(Name = "originalAmount")]
        public string OriginalAmount { get; set; }
        [DataMember(Name = "items")]
        public List<InstallmentItem> Items { get; set; }
    }
    [DataContract]
    public class PreviewInstallmentList
    {
        [DataMember(Name = "installments")]
        public List<PreviewInstallment> Installments { get; set; }
    }
    /// <summary>
    /// Has no contract attributes; it is a plain name-and-value pair that binds to no wire key.
    /// </summary>
    public class InstallmentOption
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
    #endregion
}
