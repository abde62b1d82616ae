using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelteRix.Converters
{
    /// <summary>
    /// Turns a menu entry's name into its bundled image: the name without spaces, so "Sound On"
    /// shows the image SoundOn.
    /// </summary>
    public class BundledImageValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var name = value as string;
            return string.IsNullOrEmpty(name) ? null : ImageSource.FromFile(name.Replace(" ", string.Empty));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
