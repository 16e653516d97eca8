/*
 * Lets a behaviors trigger fire on a routed event instead of a plain CLR event. When attached, it
 * finds the FrameworkElement, either directly or as the element a Behavior is attached to, and
 * registers a handler for RoutedEvent. Each raised event is passed to OnEvent, which runs the
 * trigger's actions.
 */
using System;
using System.Windows;

using Microsoft.Xaml.Behaviors;

namespace EVVETIA.Win.Classes
{
    public class RoutedEventTrigger : EventTriggerBase<DependencyObject>
    {
        private RoutedEvent _routedEvent;

        public RoutedEvent RoutedEvent
        {
            get
            {
                return this._routedEvent;
            }

            set
            {
                this._routedEvent = value;
            }
        }

        protected override void OnAttached()
        {
            var behavior = this.AssociatedObject as Behavior;
            FrameworkElement associatedElement = this.AssociatedObject as FrameworkElement;

            if (behavior != null)
            {
                associatedElement = ((IAttachedObject)behavior).AssociatedObject as FrameworkElement;
            }

            // Anything that is not a FrameworkElement, even when reached through a Behavior, is
            // rejected here.
            if (associatedElement == null)
            {
                throw new ArgumentException("Routed Event trigger can only be associated to framework elements");
            }

            // The handler is added only here, so RoutedEvent must be set before the trigger is
            // attached; a later assignment registers nothing.
            if (this.RoutedEvent != null)
            {
                associatedElement.AddHandler(this.RoutedEvent, new RoutedEventHandler(this.OnRoutedEvent));
            }
        }

        private void OnRoutedEvent(object sender, RoutedEventArgs args)
        {
            this.OnEvent(args);
        }

        protected override string GetEventName()
        {
            // Requires RoutedEvent to be set; with it null this dereference throws.
            return this.RoutedEvent.Name;
        }
    }
}
