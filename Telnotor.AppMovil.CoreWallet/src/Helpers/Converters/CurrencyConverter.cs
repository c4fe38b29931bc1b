using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Telnotor.AppMovil.CoreWallet.Helpers.Converters
{
    /// <summary>
    /// Clase que da formato a un campo numérico para ser visualizado como moneda sin decimal de US
    /// </summary>
    public class CurrencyConverter : IValueConverter
    {
        #region Métodos públicos

        /// <summary>
        /// Método para formatear un campo númerico a moneda
        /// </summary>
        /// <param name="value">Valor númerico a formatear</param>
        /// <param name="targetType">Tipo del target</param>
        /// <param name="parameter">Parámetro con el cual se desea ejecutar la conversión</param>
        /// <param name="culture">Específicas de la cultura</param>
        /// <returns>Valor una vez formateado</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    // The value is parsed through its text in the current culture, so decimal
                    // separators must match the device culture.
                    decimal rawValue = decimal.Parse(value.ToString());

                    // Always en-US regardless of the culture argument. C0 rounds to whole dollars,
                    // e.g. 1234.56 gives "$1,235".
                    string result = string.Format(new CultureInfo("en-US"), "{0:C0}", rawValue);

                    return result;
                }

                return null;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // Logs, then rethrows, so parse failures still reach the binding.
                throw;
            }
        }


        /// <summary>
        /// Método para dejar el formato original el valor númerico modificado
        /// </summary>
        /// <param name="value">Valor formateado a moneda</param>
        /// <param name="targetType">Tipo del target</param>
        /// <param name="parameter">Parámetro con el cual se desea ejecutar la conversión</param>
        /// <param name="culture">Específicas de la cultura</param>
        /// <returns>Valor en formato original</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // Keeps the digits, the sign and the decimal point: "$1,234" gives 1234, "$12.50"
            // gives 12.50 and "-$5" gives zero.
            string valueConvert = Regex.Replace(value.ToString(), "[^\\d.-]", "");

            if (valueConvert.Length <= 0)
                return decimal.Zero;

            // Parsed in en-US, as Convert formats. Zero, negative or unparsable text gives zero.
            if (decimal.TryParse(valueConvert, NumberStyles.Number, new CultureInfo("en-US"), out decimal resultValue))
            {
                if (resultValue <= 0)
                    return decimal.Zero;

                return resultValue;
            }

            return decimal.Zero;
        }

        #endregion Métodos públicos
    }

    /// <summary>
    /// Clase que da formato a un campo numérico para ser visualizado como moneda con centavos de US
    /// </summary>
    public class CurrencyWithCentsConverter : IValueConverter
    {
        #region Métodos públicos

        /// <summary>
        /// Método para formatear un campo númerico a moneda con centavos
        /// </summary>
        /// <param name="value">Valor númerico a formatear</param>
        /// <param name="targetType">Tipo del target</param>
        /// <param name="parameter">Parámetro con el cual se desea ejecutar la conversión</param>
        /// <param name="culture">Específicas de la cultura</param>
        /// <returns>Valor una vez formateado</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws. NumberStyles.Currency accepts the current culture's symbol,
            // grouping and parentheses.
            double doubleValue = double.Parse(value.ToString(), NumberStyles.Currency);

            // Two decimals in en-US, e.g. 1234.5 gives "$1,234.50".
            string result = string.Format(new CultureInfo("en-US", false), "{0:C2}", doubleValue);

            return result;
        }

        /// <summary>
        /// Método para dejar el formato original el valor númerico modificado en el método convert
        /// </summary>
        /// <param name="value">Valor númerico a formatear</param>
        /// <param name="targetType">Tipo del target</param>
        /// <param name="parameter">Parámetro con el cual se desea ejecutar la conversión</param>
        /// <param name="culture">Específicas de la cultura</param>
        /// <returns>Valor en formato original</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Keeps letters, digits, underscore, dot, comma, @ and hyphen, dropping "$" and
            // spaces. The match is limited to two seconds.
            string valueConvert = Regex.Replace(value.ToString(), @"[^\w\.\,@-]", string.Empty, RegexOptions.None, TimeSpan.FromSeconds(2));

            if (valueConvert.Length <= 0)
                return 0.0D;

            // Parsed in en-US, matching Convert: "1,234.50" gives 1234.5. Zero, negative
            // or unparsable text gives 0.0.
            if (double.TryParse(valueConvert, NumberStyles.Float | NumberStyles.AllowThousands, new CultureInfo("en-US", false), out double resultValue))
            {
                if (resultValue <= 0)
                    return 0.0D;

                return resultValue;
            }

            return 0.0D;
        }

        #endregion Métodos públicos
    }
}
