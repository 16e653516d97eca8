// Stand-in for Microsoft.Xaml.Behaviors.EventTriggerBase (XAML Behaviors for WPF): a trigger that fires its actions
// when an event of its element is raised. By default it listens to the CLR event that GetEventName names on the
// associated element; a derived trigger may listen its own way and call OnEvent itself.
using System;
using System.Reflection;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public abstract class EventTriggerBase : TriggerBase
    {
        private object eventSource;
        private EventInfo hookedEvent;
        private Delegate eventHandler;

        internal EventTriggerBase(Type sourceType)
            : base(typeof(DependencyObject))
        {
            this.SourceType = sourceType;
        }

        protected Type SourceType { get; }

        protected abstract string GetEventName();

        protected virtual void OnEvent(EventArgs eventArgs)
        {
            this.InvokeActions(eventArgs);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // Unlike the real trigger, which can listen on SourceObject or a SourceName element
            // instead, this stub always listens on the associated element.
            this.HookEvent(this.AssociatedObject, this.GetEventName());
        }

        protected override void OnDetaching()
        {
            this.UnhookEvent();
            base.OnDetaching();
        }

        private void HookEvent(object source, string eventName)
        {
            if (source == null || string.IsNullOrEmpty(eventName))
            {
                return;
            }

            EventInfo eventInfo = source.GetType().GetEvent(eventName);
            if (eventInfo == null)
            {
                throw new ArgumentException($"{source.GetType().Name} has no event named {eventName}.");
            }

            MethodInfo invoke = eventInfo.EventHandlerType.GetMethod("Invoke");
            ParameterInfo[] parameters = invoke.GetParameters();
            if (parameters.Length != 2 || !typeof(EventArgs).IsAssignableFrom(parameters[1].ParameterType) || invoke.ReturnType != typeof(void))
            {
                throw new ArgumentException($"The event {eventName} does not have the (sender, EventArgs) form a trigger can listen to.");
            }

            MethodInfo handler = typeof(EventTriggerBase).GetMethod(nameof(this.OnEventImpl), BindingFlags.Instance | BindingFlags.NonPublic);
            this.eventHandler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, handler);
            eventInfo.AddEventHandler(source, this.eventHandler);
            this.eventSource = source;
            this.hookedEvent = eventInfo;
        }

        private void UnhookEvent()
        {
            if (this.hookedEvent != null)
            {
                this.hookedEvent.RemoveEventHandler(this.eventSource, this.eventHandler);
            }

            this.hookedEvent = null;
            this.eventHandler = null;
            this.eventSource = null;
        }

        private void OnEventImpl(object sender, EventArgs eventArgs)
        {
            this.OnEvent(eventArgs);
        }
    }
}
