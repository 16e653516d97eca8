// Stand-in for Microsoft.Xaml.Behaviors.EventTriggerBase<T> (XAML Behaviors for WPF): an event trigger whose event
// source is of type T.
namespace Microsoft.Xaml.Behaviors
{
    public abstract class EventTriggerBase<T> : EventTriggerBase
        where T : class
    {
        protected EventTriggerBase()
            : base(typeof(T))
        {
        }
    }
}
