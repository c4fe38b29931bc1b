namespace BilleteraMovil.Helpers.Converters
{
    using System;
    using System.Globalization;
    using Xamarin.Forms;

    /// <summary>
    /// String to bool converter.
    /// </summary>
    public class StringToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only "1" or "true" in any letter case gives true. A null value gives false.
            return value != null && (value.ToString().Equals("1") || value.ToString().ToLower().Equals("true"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the value unchanged, not converted back to a string.
            return value;
        }
    }
}
