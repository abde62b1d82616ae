/*
 * Binding converter that picks a tag-bar color from the tag type string. EMPLOYEE maps to yellow,
 * LOCATION to orange, PRODUCT to light blue and ASSET to green. The match is exact and
 * case-sensitive, so "employee" or a value with spaces gets the gray fallback. Null and non-string
 * values get that same gray.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelteRix.Converters
{
    public class TagBarColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string && value != null)
            {
                if (value is string)
                {                    
                    switch ((string)value)
                    {
                        case "EMPLOYEE":
                            return Color.Yellow;
                        case "LOCATION":
                            return Color.Orange;
                        case "PRODUCT":
                            return Color.FromHex("#00CCFF");
                        case "ASSET":
                            return Color.FromHex("#88D5AA");
                        default:
                            return Color.FromHex("#BEBEBE");
                    }                    
                }
            }

            // Reached only when value is not a string, null included. It returns the same gray as
            // the switch's default.
            return Color.FromHex("#BEBEBE");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
