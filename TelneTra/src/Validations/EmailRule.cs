using System.Text.RegularExpressions;
using TelneTra.Models;

namespace TelneTra.Validations
{
    public class EmailRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            // Null and non-string values fail before the pattern is tried.
            return value is string str && Regex.IsMatch(str, Constants.RegExEmail);
        }
    }
}
