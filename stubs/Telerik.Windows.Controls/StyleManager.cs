// Stand-in for Telerik UI for WPF: StyleManager, which holds the application theme; the stand-in paints the theme's accent as the selection colour.
using System.Windows;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public static class StyleManager
    {
        private static Theme applicationTheme;

        /// <summary>
        /// The theme of the whole application. Setting it makes the theme's accent the selection (highlight)
        /// colour of every control in the application; null gives the system colour back.
        /// </summary>
        public static Theme ApplicationTheme
        {
            get => applicationTheme;
            set
            {
                applicationTheme = value;
                var resources = Application.Current?.Resources;
                if (resources == null) return;
                if (value == null)
                {
                    resources.Remove(SystemColors.HighlightBrushKey);
                    resources.Remove(SystemColors.InactiveSelectionHighlightBrushKey);
                    return;
                }
                var accent = new SolidColorBrush((Color)ColorConverter.ConvertFromString(value.Accent));
                accent.Freeze();
                var inactive = new SolidColorBrush(accent.Color) { Opacity = 0.6 };
                inactive.Freeze();
                resources[SystemColors.HighlightBrushKey] = accent;
                resources[SystemColors.InactiveSelectionHighlightBrushKey] = inactive;
            }
        }
    }
}
