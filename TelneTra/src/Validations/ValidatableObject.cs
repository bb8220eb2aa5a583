using System.Collections.Generic;
using System.Linq;
using TelneTra.ViewModels;

namespace TelneTra.Validations
{
    /// <summary>
    /// A value with its validation rules; Validate() fills Errors with the messages of the failed
    /// rules.
    /// </summary>
    public class ValidatableObject<T> : ExtendedBindableObject, IValidity
    {
        private List<string> _errors = new List<string>();
        private T _value;

        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        public List<string> Errors
        {
            get { return _errors; }
            set
            {
                _errors = value;
                RaisePropertyChanged(() => Errors);
            }
        }

        public T Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged(() => Value);
            }
        }

        /// <summary>
        /// Starts true and changes only when Validate runs; setting Value does not revalidate.
        /// </summary>
        public bool IsValid { get; set; } = true;

        public bool Validate()
        {
            // With no rules the list is empty, so IsValid becomes true; each run assigns a new
            // list and raises the Errors change.
            Errors = Validations.Where(v => !v.Check(Value)).Select(v => v.ValidationMessage).ToList();
            IsValid = !Errors.Any();
            return IsValid;
        }
    }
}
