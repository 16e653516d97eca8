// Stand-in for Microsoft.Xaml.Behaviors.TriggerActionCollection (XAML Behaviors for WPF): the actions of a trigger,
// attached to the trigger's element.
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
        internal TriggerActionCollection()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new TriggerActionCollection();
        }
    }
}
