using System.Linq;

namespace TelneTra.Validations
{
    public class DigitsOnlyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            // An empty string passes, because All is true when there are no characters; null and
            // non-string values fail.
            return value is string str && str.All(char.IsDigit);
        }
    }
}
