/*
 * Wraps a growable list of objects for the shared iterator, which identifies it by its ArrayList
 * kind and reads one item per index.
 */
using System.Collections;
using EVVETIA.Objects.Infrastructure.Iterator.Base;

namespace EVVETIA.Objects.Infrastructure.Iterator
{
    public class ArrayListAggregate : CollectionAggregate, IDerivedCollectionAggregate
    {
        private readonly ArrayList _items = new ArrayList();

        public override CollectionIterator Instantiate()
        {
            return new DerivedCollectionIterator(this);
        }

        public object this[int index]
        {
            get { return _items[index]; }
            // Assignment inserts rather than replaces, shifting later items up and growing Count
            // by one.
            set { _items.Insert(index, value); }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public DerivedCollectionType CollectionType
        {
            get { return DerivedCollectionType.ArrayList; }
        }
    }
}
