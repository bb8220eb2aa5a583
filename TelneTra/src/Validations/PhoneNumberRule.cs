using System.Text.RegularExpressions;

namespace TelneTra.Validations
{
    /// <summary>
    /// A 10-digit phone number, as LanlavikPhoneEntry formats it (555-123-4567) or digits only.
    /// </summary>
    public class PhoneNumberRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            return value is string str && Regex.IsMatch(str, @"^\d{3}-?\d{3}-?\d{4}$");
        }
    }
}
