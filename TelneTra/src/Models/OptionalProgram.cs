/*
 * Represents one optional program line on an invoice, with raw description, quantity, price and
 * tax strings, plus display forms and tooltip state set after loading.
 */
using TelneTra.Helpers;
using System.Runtime.Serialization;
using System.Windows.Input;

namespace TelneTra.Models
{
    [DataContract]
    public class OptionalProgram
    {
        [DataMember(Name ="ItemDescription")]
        public string Description { get; set; }

        /// <summary>
        /// Removes every asterisk, so "*Plan A*" reads as "Plan A"; Description must be set, since
        /// a null value makes this getter throw.
        /// </summary>
        public string FormattedDescription
        {
            get
            {
                return Description.Replace("*", string.Empty);
            }
        }

        [DataMember(Name = "ItemQuantity")]
        public string Quantity { get; set; }

        [DataMember(Name = "ItemUnitPrice")]
        public string UnitPrice { get; set; }

        [DataMember(Name = "ItemExtendedPrice")]
        public string ExtendedPrice { get; set; }

        public string FormattedExtendedPrice
        {
            get
            {
                return ConversionHelpers.ConvertStringToCurrency(ExtendedPrice, "");
            }
        }

        [DataMember(Name = "TaxText")]
        public string TaxText { get; set; }

        [DataMember(Name = "TaxAmount")]
        public string TaxAmount { get; set; }
        
        [DataMember(Name ="ToolTipItem")]
        public string ToolTipItem { get; set; }

        [DataMember(Name ="ToolTipType")]
        public string ToolTipType { get; set; }

        /// <summary>
        /// Not data members, so after deserialization HasToolTip is false and the other two are
        /// null.
        /// </summary>
        public ICommand CommandType { get; set; }
        public bool HasToolTip { get; set; }
        public string ToolTipText { get; set; }
    }
}
