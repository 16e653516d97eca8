// Stand-in for Telerik UI for WPF: DataItemCollection, the items of a data control (its source's items as shown, in view order).
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Controls;

namespace Telerik.Windows.Data
{
    /// <summary>
    /// This stub only passes IList calls and change notices through to a WPF ItemCollection.
    /// Telerik's DataItemCollection also acts as a collection view with its own filter, sort and
    /// group descriptors, and none of that exists here.
    /// </summary>
    public class DataItemCollection : IList, INotifyCollectionChanged
    {
        private readonly ItemCollection items;

        public DataItemCollection(ItemCollection items)
        {
            this.items = items;
        }

        /// <summary>A data control's items (its ItemCollection) seen as a DataItemCollection.</summary>
        public static implicit operator DataItemCollection(ItemCollection items) => items == null ? null : new DataItemCollection(items);

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add => ((INotifyCollectionChanged)items).CollectionChanged += value;
            remove => ((INotifyCollectionChanged)items).CollectionChanged -= value;
        }

        public int Count => items.Count;

        public object this[int index]
        {
            get => items[index];
            set => items[index] = value;
        }

        public bool IsReadOnly => ((IList)items).IsReadOnly;

        public bool IsFixedSize => ((IList)items).IsFixedSize;

        public object SyncRoot => ((ICollection)items).SyncRoot;

        public bool IsSynchronized => false;

        public int Add(object value) => ((IList)items).Add(value);

        public void Clear() => items.Clear();

        public bool Contains(object value) => items.Contains(value);

        public int IndexOf(object value) => items.IndexOf(value);

        public void Insert(int index, object value) => items.Insert(index, value);

        public void Remove(object value) => items.Remove(value);

        public void RemoveAt(int index) => items.RemoveAt(index);

        public void CopyTo(System.Array array, int index) => ((ICollection)items).CopyTo(array, index);

        public IEnumerator GetEnumerator() => ((IEnumerable)items).GetEnumerator();
    }
}
