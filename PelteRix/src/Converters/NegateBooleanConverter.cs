using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelteRix.Converters
{
    /// <summary>
    /// True becomes false and false becomes true, in both directions.
    /// </summary>
    public class NegateBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }
}
