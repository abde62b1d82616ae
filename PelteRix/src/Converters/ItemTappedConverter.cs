using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelteRix.Converters
{
    /// <summary>
    /// Turns a list's ItemTapped event arguments into the tapped item, so a command gets the row.
    /// </summary>
    public class ItemTappedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as ItemTappedEventArgs)?.Item;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
