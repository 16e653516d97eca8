// Stand-in for Microsoft.Xaml.Behaviors.IAttachedObject (XAML Behaviors for WPF): an object that can be attached
// to one DependencyObject at a time.
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }

        void Attach(DependencyObject dependencyObject);

        void Detach();
    }
}
