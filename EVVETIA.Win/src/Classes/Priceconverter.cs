/*
 * Formats a bound price by its text form. A trailing ".00" is cut off and " $" is appended, so
 * "12.00" shows as "12 $" and "12.50" as "12.50 $". Converting back is refused.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace EVVETIA.Win.Classes
{
    class PriceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String x;
            x = value.ToString();

            // Only text ending exactly in ".00" is trimmed; under a culture that writes a comma as
            // the decimal separator the ending never matches and the decimals stay.
            if (x.EndsWith(".00"))
            {
                // Keeps everything before the first dot, which here is the whole-number part.
                x = x.Split('.')[0];
            }
            return (x + " $");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Display only: a binding that writes back through this converter gets a
            // NotSupportedException.
            throw new NotSupportedException("This converter is for grouping only.");
        }
    }
}
