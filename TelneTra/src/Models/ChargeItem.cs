/*
 * Represents one charge or credit line, pairing raw payload strings with a display form of the
 * amount and tooltip state that is set after loading.
 */
using TelneTra.Helpers;
using System.Runtime.Serialization;
using System.Windows.Input;

namespace TelneTra.Models
{
    [DataContract]
    public class ChargeItem
    {
        [DataMember(Name = "Text")]
        public string Text { get; set; }

        [DataMember(Name = "Amount")]
        public string Amount { get; set; }

        [DataMember(Name = "Main")]
        public string Main { get; set; }

        [DataMember(Name = "Sub")]
        public string Sub { get; set; }

        /// <summary>
        /// Computed on each read from Amount and not serialized, so it follows any later change to
        /// Amount.
        /// </summary>
        public string FormattedAmount
        {
            get
            {
                return ConversionHelpers.ConvertStringToCurrency(Amount, "");
            }
        }

        [DataMember(Name = "ToolTipItem")]
        public string ToolTipItem { get; set; }

        [DataMember(Name = "ToolTipType")]
        public string ToolTipType { get; set; }

        public ICommand CommandType { get; set; }
        public bool HasToolTip { get; set; }
        public string ToolTipText { get; set; }
    }
}
