using System;
using System.Windows.Data;

namespace EVVETIA.Win.Classes
{
    /// <summary>
    /// A screen right (AddRecord, ViewRecord ... of ScreenRolePermissionModel: 0 none, else granted)
    /// as a check box's tick, and a tick back as 1.
    /// </summary>
    public class RightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is int right && right != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool ticked && ticked ? 1 : 0;
        }
    }
}
