/*
 * List view adding a bindable IsScrollingEnable flag, true by default; this class only stores the
 * value and leaves any effect on scrolling to code that reads it.
 */
using Xamarin.Forms;

namespace TelneTra.Controls
{
    public class ListViewNoScroll : ListView
    {
        public static readonly BindableProperty IsScrollingEnableProperty =
            BindableProperty.Create(propertyName: "IsScrollingEnable",
                returnType: typeof(bool),
                declaringType: typeof(ListViewNoScroll),
                defaultValue: true);

        public bool IsScrollingEnable
        {
            get { return (bool)GetValue(IsScrollingEnableProperty); }
            set { SetValue(IsScrollingEnableProperty, value); }
        }
    }
}
