/*
 * Holds time-of-use totals for one bill period's graph as unparsed strings. For each of off-peak,
 * mid-peak, peak and summer super-peak it carries a usage and cost total, plus a generation usage
 * and cost total, and two flat figures close the set. BillLabels supplies a graph bar caption for
 * each of these, such as GraphBarPeakLabel and GraphBarPeakGenLabel.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class TODGraph
    {
        [DataMember(Name = "OffPeakTotalUsage")]
        public string OffPeakTotalUsage { get; set; }

        [DataMember(Name = "OffPeakTotalCost")]
        public string OffPeakTotalCost { get; set; }

        /// <summary>
        /// Off-peak is the only period with a net cost field; the class computes nothing, so any
        /// net, sum or comparison comes from the payload or the consumer.
        /// </summary>
        [DataMember(Name = "OffPeakTotalNetCost")]
        public string OffPeakTotalNetCost { get; set; }

        [DataMember(Name = "OffPeakGenerationTotalCost")]
        public string OffPeakGenerationTotalCost { get; set; }

        [DataMember(Name = "OffPeakGenerationTotalUsage")]
        public string OffPeakGenerationTotalUsage { get; set; }

        [DataMember(Name = "MidPeakTotalCost")]
        public string MidPeakTotalCost { get; set; }

        [DataMember(Name = "MidPeakTotalUsage")]
        public string MidPeakTotalUsage { get; set; }

        [DataMember(Name = "MidPeakGenerationTotalCost")]
        public string MidPeakGenerationTotalCost { get; set; }

        [DataMember(Name = "MidPeakGenerationTotalUsage")]
        public string MidPeakGenerationTotalUsage { get; set; }

        [DataMember(Name = "PeakTotalUsage")]
        public string PeakTotalUsage { get; set; }

        [DataMember(Name = "PeakTotalCost")]
        public string PeakTotalCost { get; set; }

        [DataMember(Name = "PeakGenerationTotalCost")]
        public string PeakGenerationTotalCost { get; set; }

        [DataMember(Name = "PeakGenerationTotalUsage")]
        public string PeakGenerationTotalUsage { get; set; }

        [DataMember(Name = "SummerSuperPeakTotalUsage")]
        public string SummerSuperPeakTotalUsage { get; set; }

        [DataMember(Name = "SummerSuperPeakTotalCost")]
        public string SummerSuperPeakTotalCost { get; set; }

        [DataMember(Name = "SummerSuperPeakGenerationTotalCost")]
        public string SummerSuperPeakGenerationTotalCost { get; set; }

        [DataMember(Name = "SummerSuperPeakGenerationTotalUsage")]
        public string SummerSuperPeakGenerationTotalUsage { get; set; }

        /// <summary>
        /// Pair with the GraphBarFlatGenLabel and GraphBarFlatUsageLabel captions in BillLabels.
        /// </summary>
        [DataMember(Name = "FlatSentGeneration")]
        public string FlatSentGeneration { get; set; }

        [DataMember(Name = "FlatFromUsage")]
        public string FlatFromUsage { get; set; }
    }
}
