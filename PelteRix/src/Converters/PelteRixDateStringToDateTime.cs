/*
 * Binding converter that turns an eight-character string holding year, month and day into a
 * DateTime, and passes any other value, including null, back unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelteRix.Converters
{
    public class PelteRixDateStringToDateTime : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Characters 0–3 are read as the year, 4–5 as the month and 6–7 as the day. A
            // non-digit makes int.Parse throw FormatException, and a month or day out of range
            // makes the DateTime constructor throw ArgumentOutOfRangeException.
            if (value is string dateString && dateString.Length == 8)
            {
                int year = int.Parse(dateString.Substring(0, 4));
                int month = int.Parse(dateString.Substring(4, 2));
                int day = int.Parse(dateString.Substring(6, 2));
                return new DateTime(year, month, day);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
