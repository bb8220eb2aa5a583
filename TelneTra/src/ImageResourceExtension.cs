using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// XamlC compiles every XAML file, including the pages whose code-behind has no attribute.
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace TelneTra
{
    /// <summary>
    /// {local:ImageResource Name}: an image embedded in this assembly under the manifest name Name.
    /// </summary>
    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return ImageSource.FromResource(Source, typeof(ImageResourceExtension).Assembly);
        }
    }
}
