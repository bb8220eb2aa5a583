namespace TelneTra.Models
{
    using Xamarin.Forms;

    /// <summary>
    /// The rate information.
    /// </summary>
    public class RateInformation
    {
        /// <summary>
        /// Gets or sets the rate title.
        /// </summary>
        public string RateTitle { get; set; }

        /// <summary>
        /// Gets or sets the rate description.
        /// </summary>
        public string RateDescription { get; set; }

        /// <summary>
        /// Gets or sets the rate icon.
        /// </summary>
        public ImageSource RateIcon { get; set; }
    }
}
