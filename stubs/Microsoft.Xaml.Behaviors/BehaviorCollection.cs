// Stand-in for Microsoft.Xaml.Behaviors.BehaviorCollection (XAML Behaviors for WPF): the behaviours set on an element
// through Interaction.Behaviors.
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        internal BehaviorCollection()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }
}
