using System.Windows.Input;
using Xamarin.Forms;

namespace TelneTra.Behaviors
{
    /// <summary>
    /// Runs Command with the Converter's value of the ItemTapped event args.
    /// </summary>
    public class ListViewItemTappedBehavior : BindableBehavior<ListView>
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ListViewItemTappedBehavior));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Plain property, not bindable, so it cannot take a binding; a null Converter throws on
        /// every tap.
        /// </summary>
        public IValueConverter Converter { get; set; }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.ItemTapped += OnItemTapped;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.ItemTapped -= OnItemTapped;
            base.OnDetachingFrom(bindable);
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The converter gets the whole ItemTappedEventArgs, not the item, with a null
            // parameter and culture.
            Execute(Command, Converter.Convert(e, typeof(object), null, null));
        }
    }
}
