// Stand-in for Telerik UI for WPF: ChildrenOfTypeExtensions, the visual tree searches (ChildrenOfType, ParentOfType).
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public static class ChildrenOfTypeExtensions
    {
        /// <summary>Every visual descendant of the element that is a T, depth first in tree order.</summary>
        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null) yield break;
            var pending = new Stack<DependencyObject>();
            for (int i = VisualTreeHelper.GetChildrenCount(element) - 1; i >= 0; i--) pending.Push(VisualTreeHelper.GetChild(element, i));
            while (pending.Count > 0)
            {
                var current = pending.Pop();
                if (current is T match) yield return match;
                for (int i = VisualTreeHelper.GetChildrenCount(current) - 1; i >= 0; i--) pending.Push(VisualTreeHelper.GetChild(current, i));
            }
        }

        /// <summary>The nearest visual (or, outside the visual tree, logical) ancestor that is a T, or null.</summary>
        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            var current = element == null ? null : ParentOf(element);
            while (current != null)
            {
                if (current is T match) return match;
                current = ParentOf(current);
            }
            return null;
        }

        private static DependencyObject ParentOf(DependencyObject element)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                var parent = VisualTreeHelper.GetParent(element);
                if (parent != null) return parent;
            }
            return LogicalTreeHelper.GetParent(element) ?? (element as FrameworkContentElement)?.Parent;
        }
    }
}
