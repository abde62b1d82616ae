/*
 * Three converters map a tag's scanned flag to the check mark's opacity, border colour and
 * background colour. Any value that is not true, including null or a non-bool, gives the unscanned
 * look. They convert one way only, and ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelteRix.Converters
{
    /// <summary>
    /// A validation row's check mark: full and green once the tag has been scanned, faded grey
    /// until then (the bound value is TagScan.HasBeenScanned).
    /// </summary>
    public class OpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool scanned && scanned ? 1.0 : 0.3;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }

    /// <summary>
    /// Works on the same bound flag as OpacityConverter: a scanned row gets a green border, and any
    /// other value gets grey.
    /// </summary>
    public class BorderColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool scanned && scanned ? Color.Green : Color.Gray;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }

    /// <summary>
    /// A scanned row gets a light green fill; anything else, including null, gets white.
    /// </summary>
    public class BackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool scanned && scanned ? Color.LightGreen : Color.White;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
