/*
 * Acts as a XAML markup extension that loads a resource name as an ImageSource from this class's
 * assembly. ContentProperty lets the name be written as the extension's content, and a null name
 * gives no image.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Telnotor.AppMovil.CoreWallet.Helpers.Resources.Img
{
    [ContentProperty(nameof(Source))]
    public class ImageResources : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
            {
                return null;
            }

            return ImageSource.FromResource(Source, typeof(ImageResources).GetTypeInfo().Assembly);
        }
    }
}
