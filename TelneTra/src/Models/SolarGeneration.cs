namespace TelneTra.Models
{
    /// <summary>
    /// The solar generation.
    /// </summary>
    public class SolarGeneration
    {
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public SolarUsageType Type { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the total.
        /// </summary>
        public float Total { get; set; }

        /// <summary>
        /// Gets or sets the total text.
        /// </summary>
        public string TotalText { get; set; }

        /// <summary>
        /// Gets or sets the total val text.
        /// </summary>
        public string TotalValText { get; set; }

        /// <summary>
        /// Gets or sets the lanlavik.
        /// </summary>
        public float Lanlavik { get; set; }

        /// <summary>
        /// Gets or sets the lanlavik text.
        /// </summary>
        public string LanlavikText { get; set; }

        /// <summary>
        /// Gets or sets the lanlavik usage text.
        /// </summary>
        public string LanlavikUsageText { get; set; }

        /// <summary>
        /// Gets or sets the home.
        /// </summary>
        public float Home { get; set; }

        /// <summary>
        /// Gets or sets the home text.
        /// </summary>
        public string HomeText { get; set; }

        /// <summary>
        /// Gets or sets the home usage text.
        /// </summary>
        public string HomeUsageText { get; set; }

        /// <summary>
        /// Gets or sets the home image.
        /// </summary>
        public string HomeImage { get; set; }

        /// <summary>
        /// Gets or sets the lanlavik image.
        /// </summary>
        public string LanlavikImage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether has pv gen info.
        /// </summary>
        public bool HasPVGenInfo { get; set; }
    }
}
