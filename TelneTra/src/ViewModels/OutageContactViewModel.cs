/*
 * Declares an empty outage contact view model with only a parameterless constructor.
 */
namespace TelneTra.ViewModels
{
    public class OutageContactViewModel
    {
        public OutageContactViewModel()
        {
        }
    }
}
