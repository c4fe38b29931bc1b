/*
 * Binding converter between an amount held in cents and its en-US currency text.
 */
namespace BilleteraMovil.Helpers.Converters
{
    using System;
    using System.Globalization;
    using Xamarin.Forms;
    
    /// <summary>
    /// Converter de valores en centavos a moneda
    /// </summary>
    public class CurrencyWithCentsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is divided by 100 and shown with two decimals, so 12345 becomes $123.45; a
            // null or non-numeric value throws.
            decimal decValue = decimal.Parse(value.ToString()) / 100;
            return string.Format(new CultureInfo("en-US"), "{0:C2}", decValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Every non-digit is removed, so "$123.45" becomes 12345 and a minus sign is lost; the
            // regex has a one-second timeout.
            string str = System.Text.RegularExpressions.Regex.Replace(value.ToString(), @"\D", "", System.Text.RegularExpressions.RegexOptions.None, TimeSpan.FromMilliseconds(1000));

            if (str.Length <= 0)
            {
                return decimal.Zero;
            }

            long val;
            // Too many digits for a long, or all zeros, give decimal zero; otherwise a boxed long
            // is returned.
            if (long.TryParse(str, out val) == false)
            {
                return decimal.Zero;
            }
            else if (val <= 0)
            {
                return decimal.Zero;
            }
            else
            {
                return val;
            }

        }
    }
}
