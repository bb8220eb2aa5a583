/*
 * Builds the outage report page, titles it, and chains entry focus.
 */
using Xamarin.Forms;

namespace TelneTra.Views
{
	public partial class OutageReportVerifyView : ContentPage
	{
		public OutageReportVerifyView()
		{
			InitializeComponent();
			Title = "Report outage";
            // Completing the house number entry moves focus on to the phone number entry.
            HouseNumberEntry.Completed += (sender, e) => PhoneNumberEntry.Focus();
		}
	}
}
