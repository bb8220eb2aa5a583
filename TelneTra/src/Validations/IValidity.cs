/*
 * Exposes a settable IsValid flag for any object that can be validated.
 */
namespace TelneTra.Validations
{
    public interface IValidity
    {
        bool IsValid { get; set; }
    }
}
