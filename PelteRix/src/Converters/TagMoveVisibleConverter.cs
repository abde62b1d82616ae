using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelteRix.Converters
{
    /// <summary>
    /// True for a tag category that can be moved: mapped and not an employee (the rule of the tag
    /// details' move). Negate gives the opposite, for what stands in the forward image's place.
    /// </summary>
    public class TagMoveVisibleConverter : IValueConverter
    {
        public bool Negate { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var canMove = !string.IsNullOrEmpty(value as string) && (string)value != "EMPLOYEE";
            return canMove != Negate;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
