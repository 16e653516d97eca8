using System.Windows;
using System.Windows.Media;

namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Searches of the WPF visual tree.
    /// </summary>
    public static class VisualTreeUtilities
    {
        /// <summary>
        /// The first descendant of the element that is a T (depth first), or null.
        /// </summary>
        public static T GetVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found)
                {
                    return found;
                }
                T descendant = GetVisualChild<T>(child);
                if (descendant != null)
                {
                    return descendant;
                }
            }
            return null;
        }
    }
}
