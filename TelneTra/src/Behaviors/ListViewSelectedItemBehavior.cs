using System.Windows.Input;
using Xamarin.Forms;

namespace TelneTra.Behaviors
{
    /// <summary>
    /// Runs Command with the Converter's value of the ItemSelected event args.
    /// </summary>
    public class ListViewSelectedItemBehavior : BindableBehavior<ListView>
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ListViewSelectedItemBehavior));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Plain property, not bindable; a null Converter throws on every selection change.
        /// </summary>
        public IValueConverter Converter { get; set; }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.ItemSelected += OnItemSelected;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.ItemSelected -= OnItemSelected;
            base.OnDetachingFrom(bindable);
        }

        private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // ItemSelected also fires when the selection is cleared, so the converter can see a
            // null SelectedItem.
            Execute(Command, Converter.Convert(e, typeof(object), null, null));
        }
    }
}
