// Stand-in for Microsoft.Xaml.Behaviors.TriggerCollection (XAML Behaviors for WPF): the triggers set on an element
// through Interaction.Triggers.
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        internal TriggerCollection()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new TriggerCollection();
        }
    }
}
