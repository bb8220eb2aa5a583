/*
 * Button subclass adding a bindable Capitalize flag, false by default, so XAML can set or bind it;
 * this class stores the value without acting on it.
 */
using Xamarin.Forms;

namespace TelneTra.Controls
{
    public class LanlavikButton : Button
    {
        public static readonly BindableProperty CapitalizeProperty =
            BindableProperty.Create(
                propertyName: "Capitalize",
                returnType: typeof(bool),
                declaringType: typeof(LanlavikButton),
                defaultValue: false);

        public bool Capitalize
        {
            get { return (bool)GetValue(CapitalizeProperty); }
            set { SetValue(CapitalizeProperty, value); }
        }
    }
}
