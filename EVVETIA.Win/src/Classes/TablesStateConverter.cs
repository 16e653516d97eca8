/*
 * Chooses the table icon path from a busy flag. True, or the text "True", gives the busy icon, and
 * anything else gives the free icon; converting back is refused.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace EVVETIA.Win.Classes
{
    class TablesStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A value that is not a bool, or is null, throws on this cast and is retried as a
                // string in the catch; null ends with the free icon.
                if ((bool)(value))
                {
                    return "/Images/BusyTable.ico";
                }

                return "/Images/FreeTable.ico";
            }
            catch
            {
                if ((string)(value) == "True")
                {
                    return "/Images/BusyTable.ico";
                }

                return "/Images/FreeTable.ico";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("This converter is for grouping only.");
        }
    }
}
