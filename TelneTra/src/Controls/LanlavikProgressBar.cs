/*
 * Progress bar exposing a bindable ProgressBarColor that is kept as a string, not a Color, and
 * defaults to a fixed hex value; any conversion is left to code that reads it.
 */
using Xamarin.Forms;

namespace TelneTra.Controls
{
    public class LanlavikProgressBar : ProgressBar
    {
        public static readonly BindableProperty ProgressBarColorProperty =
        BindableProperty.Create(propertyName: "ProgressBarColor",
            returnType: typeof(string),
            declaringType: typeof(LanlavikProgressBar),
            defaultValue: "#8d89a5");

        public LanlavikProgressBar()
        {
        }

        public string ProgressBarColor
        {
            get { return (string)GetValue(ProgressBarColorProperty); }
            set { SetValue(ProgressBarColorProperty, value); }
        }
    }
}
