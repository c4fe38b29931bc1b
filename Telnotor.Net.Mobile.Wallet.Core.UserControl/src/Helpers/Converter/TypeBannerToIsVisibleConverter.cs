/*
 * Turns a banner type into true when it equals the enum value given as the converter parameter, so
 * each banner type can show its own view.
 */
using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Telnotor.Net.Mobile.Wallet.Core.UserControl.Helpers.Converter
{
    public class TypeBannerToIsVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var type = (EnumTypeItemBanner)value;

            // Both value and parameter must be EnumTypeItemBanner values, or the casts throw.
            if ((EnumTypeItemBanner)value == (EnumTypeItemBanner)parameter)
            {
                return true;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
