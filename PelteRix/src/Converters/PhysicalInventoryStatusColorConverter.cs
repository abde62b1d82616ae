/*
 * Binding converter that maps a SyncedRecordStatus to the color shown for a physical-inventory
 * record. NotFound is gray, Found is green, Unexpected is orange and Unmapped is light blue.
 * TotalExpected, any enum value without its own case, and any input that is not a
 * SyncedRecordStatus (null included) all come out white. It only converts one way.
 */
using System;
using System.Globalization;
using PelteRix.Utils.Enums;
using Xamarin.Forms;
using static PelteRix.Utils.Enums.Enumerators;

namespace PelteRix.Converters
{
    public class PhysicalInventoryStatusColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // White is the result whenever the type checks below fail, so a null or wrongly typed
            // binding still gets a usable color.
            var recordStatus = Color.White;

            if (value is SyncedRecordStatus && value != null)
            {
                if (value is SyncedRecordStatus)
                {
                    // The default label comes first but only catches values that no case matches,
                    // because case order does not affect matching in a C# switch.
                    switch ((SyncedRecordStatus)value)
                    {
                        default:
                            recordStatus = Color.White;
                            break;
                        case SyncedRecordStatus.NotFound:
                            recordStatus = Color.FromHex("#BEBEBE");
                            break;
                        case SyncedRecordStatus.Found:
                            recordStatus = Color.FromHex("#72BB53");
                            break;
                        // TotalExpected is listed on its own yet gets the same white as the
                        // default.
                        case SyncedRecordStatus.TotalExpected:
                            recordStatus = Color.White;
                            break;
                        case SyncedRecordStatus.Unexpected:
                            recordStatus = Color.FromHex("#F39D20");
                            break;
                        case SyncedRecordStatus.Unmapped:
                            recordStatus = Color.FromHex("#0dbaff");
                            break;
                    }
                }
            }

            return recordStatus;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
