// Stand-in for Microsoft.Xaml.Behaviors.AttachableCollection<T> (XAML Behaviors for WPF): a collection of
// attached objects that attaches each item to the collection's owner as it is added and detaches it as it leaves.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject
        where T : DependencyObject, IAttachedObject
    {
        private readonly List<T> attached = new List<T>();
        private DependencyObject associatedObject;

        internal AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += this.OnCollectionChanged;
        }

        public DependencyObject AssociatedObject => this.associatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == this.associatedObject)
            {
                return;
            }

            if (this.associatedObject != null)
            {
                throw new InvalidOperationException("This collection is already attached to another object.");
            }

            this.associatedObject = dependencyObject;
            foreach (T item in this)
            {
                this.AttachItem(item);
            }
        }

        public void Detach()
        {
            foreach (T item in this.attached.ToArray())
            {
                this.DetachItem(item);
            }

            this.associatedObject = null;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (T item in this.attached.ToArray())
                {
                    if (!this.Contains(item))
                    {
                        this.DetachItem(item);
                    }
                }

                foreach (T item in this)
                {
                    this.AttachItem(item);
                }

                return;
            }

            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    this.DetachItem(item);
                }
            }

            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                {
                    this.AttachItem(item);
                }
            }
        }

        private void AttachItem(T item)
        {
            // This stub silently skips an item added twice, unlike the XAML Behaviors collection,
            // which throws InvalidOperationException for a duplicate.
            if (item == null || this.associatedObject == null || this.attached.Contains(item))
            {
                return;
            }

            item.Attach(this.associatedObject);
            this.attached.Add(item);
        }

        private void DetachItem(T item)
        {
            if (item == null || !this.attached.Remove(item))
            {
                return;
            }

            item.Detach();
        }
    }
}
