using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace PelteRix.Converters
{
    /// <summary>
    /// True for an empty (or null) list, false otherwise; ConverterParameter "Inverse" flips it.
    /// </summary>
    public class ZeroToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isZero = !(value is ICollection list) || list.Count == 0;
            return "Inverse".Equals(parameter) ? !isZero : isZero;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
