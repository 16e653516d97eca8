/*
 * Turns a print flag into visibility, hiding the bound element when the flag is true and showing
 * it otherwise; the flag may arrive as a bool or as the text "True".
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace EVVETIA.Win.Classes
{
    class PrintStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A value that is not a bool makes this cast throw and is retried as a string in
                // the catch; a null value also lands there and ends as Visible.
                if ((bool)(value))
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
            catch
            {
                // Only the exact, case-sensitive text "True" collapses; "true" or any other string
                // shows the element.
                if ((string)(value) == "True")
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("This converter is for grouping only.");
        }
    }
}
