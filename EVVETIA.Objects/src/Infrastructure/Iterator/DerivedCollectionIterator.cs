/*
 * Walks an aggregate through one shared cursor, switching on its reported collection kind to cast
 * it and index the matching concrete class. Read advances and reports whether a value came back,
 * Current rereads the cursor position and gives null before the first Read, and IsNext looks ahead
 * without moving.
 */
using EVVETIA.Objects.Infrastructure.Iterator.Base;

namespace EVVETIA.Objects.Infrastructure.Iterator
{
    public class DerivedCollectionIterator : CollectionIterator
    {
        private readonly IDerivedCollectionAggregate _aggregate;
        /// <summary>
        /// Starts at -1 so the first Read lands on index 0.
        /// </summary>
        private int _current = -1;

        public DerivedCollectionIterator(IDerivedCollectionAggregate aggregate)
        {
            _aggregate = aggregate;
        }

        public override bool Read()
        {
            object readData = null;
            switch (_aggregate.CollectionType)
            {
                case DerivedCollectionType.ArrayList:
                    ArrayListAggregate arrayListAggregate = _aggregate as ArrayListAggregate;
                    // The cursor moves only when this passes, so reads past the end leave it in
                    // place and return false.
                    if (_current < _aggregate.Count - 1)
                    {
                        // A stored null element also makes Read return false even though the
                        // cursor moved.
                        readData = arrayListAggregate[++_current];
                    }
                    break;
                case DerivedCollectionType.DataTable:
                    DataTableAggregate dataTableAggregate = _aggregate as DataTableAggregate;
                    // The bound is in rows while the index is a page: with 25 rows and size 10,
                    // pages 0 to 2 return data, then index 3 starts at row 30, returns null and
                    // Read gives false.
                    if (_current < _aggregate.Count - 1)
                    {
                        readData = dataTableAggregate[++_current];
                    }
                    break;
            }
            return readData != null;
        }

        public override object Current()
        {
            object retVal = null;
            switch (_aggregate.CollectionType)
            {
                case DerivedCollectionType.ArrayList:
                    ArrayListAggregate arrayListAggregate = _aggregate as ArrayListAggregate;
                    if (_current >= 0 && _current < _aggregate.Count)
                    {
                        retVal = arrayListAggregate[_current];
                    }
                    break;
                case DerivedCollectionType.DataTable:
                    DataTableAggregate dataTableAggregate = _aggregate as DataTableAggregate;
                    if (_current >= 0 && _current < _aggregate.Count)
                    {
                        retVal = dataTableAggregate[_current];
                    }
                    break;
            }
            return retVal;
        }

        public override bool IsNext()
        {
            bool retVal = false;
            switch (_aggregate.CollectionType)
            {
                case DerivedCollectionType.ArrayList:
                    ArrayListAggregate arrayListAggregate = _aggregate as ArrayListAggregate;
                    // True while an item remains after the current position.
                    retVal = _current < arrayListAggregate.Count - 1;
                    break;
                case DerivedCollectionType.DataTable:
                    break;
            }
            return retVal;
        }
    }
}
