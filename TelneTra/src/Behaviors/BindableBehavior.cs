using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace TelneTra.Behaviors
{
    /// <summary>
    /// A behavior whose bindings follow the BindingContext of the view it is attached to.
    /// </summary>
    public class BindableBehavior<T> : Behavior<T> where T : BindableObject
    {
        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);
            // Copying the context at attach lets this behavior's own bindings resolve at once; the
            // handler below keeps them in step after that.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            // Unsubscribing before base detach stops the view's event from keeping this behavior
            // reachable after removal.
            bindable.BindingContextChanged -= OnBindingContextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((BindableObject)sender).BindingContext;
        }

        protected static void Execute(ICommand command, object parameter)
        {
            // A null command, or one that refuses the parameter, is skipped without error.
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
