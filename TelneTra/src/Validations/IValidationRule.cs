/*
 * Checks a value of type T and carries a settable validation message.
 */
namespace TelneTra.Validations
{
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }
        bool Check(T value);
    }
}
