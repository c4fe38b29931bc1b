using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Telnotor.AppMovil.CoreWallet.Helpers.Converters
{
    /// <summary>
    /// Shows up to ten digits as "(xxx) xxx-xxxx" while typing and strips the format back.
    /// </summary>
    public class PhoneNumberConverter : IValueConverter
    {
        #region Métodos públicos

        /// <summary>
        /// Método para agregar los carácteres de manera dinámica mientras se ingresa un número entero que emule un número de teléfono en formato xxx-xxx-xxxx
        /// </summary>
        /// <param name="value">Valor númerico a formatear</param>
        /// <param name="targetType">Tipo del target</param>
        /// <param name="parameter">Parámetro con el cual se desea ejecutar la conversión</param>
        /// <param name="culture">Específicas de la cultura</param>
        /// <returns>Valor alfanumérico del teléfono formateado</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a string or null; other types throw InvalidCastException.
            string valor = (string)value;

            if (string.IsNullOrEmpty(valor))
                return value;

            int length = 0;

            // Formatting characters are removed first, so text already formatted is rebuilt rather
            // than nested.
            valor = valor.Replace("(", "");
            valor = valor.Replace(")", "");
            valor = valor.Replace(" ", "");
            valor = valor.Replace("-", "");

            // Keeps letters; this copy is returned unchanged only when three or fewer characters
            // remain.
            string value1 = valor;

            valor = Regex.Replace(valor, "[A-Za-z ]", "");

            // A single first character other than "3" is dropped: "5" gives "", "3" stays "3".
            if (value1.Length == 1 && !value1.Equals("3"))
            {
                value1 = string.Empty;
            }

            // 4 to 6 digits: "3001" gives "(300) 1".
            if (valor.Length > 3 && valor.Length <= 6)
            {
                length = valor.Length - 3;
                value1 = string.Format("({0}) {1}", valor.Substring(0, 3), valor.Substring(3, length));
            }
            else if (valor.Length > 6)
            {
                // Only one character is trimmed, matching one keystroke, so a pasted number longer
                // than 11 digits keeps extra digits.
                if (valor.Length > 10)
                {
                    valor = valor.Remove(valor.Length - 1);
                }

                length = valor.Length - 6;
                // e.g. "3001234567" gives "(300) 123-4567".
                value1 = string.Format("({0}) {1}-{2}", valor.Substring(0, 3), valor.Substring(3, 3), valor.Substring(6, length));
            }

            return value1;
        }

        /// <summary>
        /// Método para transformar el teléfono a un valor númerico sin formatear el tipo visualización
        /// </summary>
        /// <param name="value">Valor númerico a formatear</param>
        /// <param name="targetType">Tipo del target</param>
        /// <param name="parameter">Parámetro con el cual se desea ejecutar la conversión</param>
        /// <param name="culture">Específicas de la cultura</param>
        /// <returns>Valor númerico del teléfono</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string valor = (string)value;

            valor = valor.Replace("(", "");
            valor = valor.Replace(")", "");
            valor = valor.Replace(" ", "");
            valor = valor.Replace("-", "");

            // Same single-character trim as Convert; letters are not removed here.
            if (valor.Length > 10)
            {
                valor = valor.Remove(valor.Length - 1);
            }

            return valor;
        }

        #endregion Métodos públicos
    }
}
