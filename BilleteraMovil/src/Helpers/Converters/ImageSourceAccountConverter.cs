namespace BilleteraMovil.Helpers.Converters
{
    using BilleteraMovil.Resources.Img;
    using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
    using System;
    using System.Globalization;
    using System.Reflection;
    using Xamarin.Forms;

    /// <summary>
    /// Image source account converter.
    /// </summary>
    public class ImageSourceAccountConverter : IValueConverter
    {
        /// <summary>
        /// Convert the specified value, targetType, parameter and culture.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string becomes null and gives a resource name ending in ".png"
            // with no file name.
            string avatarText = value as string;

            // Loads the image embedded in the assembly that contains ImageResources, named after
            // the value.
            return ImageSource.FromResource($"BilleteraMovil.Resources.Img.{avatarText}.png", typeof(ImageResources).GetTypeInfo().Assembly);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This binding is one-way only.
            throw new NotImplementedException();
        }
    }
}
