/*
 * Serves a DataTable in pages of IteratorSize rows, so each index read by the shared iterator
 * returns a fresh table copied from that slice.
 */
using System.Data;
using System.Linq;
using EVVETIA.Objects.Infrastructure.Iterator.Base;

namespace EVVETIA.Objects.Infrastructure.Iterator
{
    public class DataTableAggregate : CollectionAggregate, IDerivedCollectionAggregate
    {
        private DataTable _dataTable = new DataTable();

        /// <summary>
        /// Without arguments the table is empty and pages hold one row.
        /// </summary>
        public DataTableAggregate()
        {}

        public DataTableAggregate(DataTable dataSource, int iteratorSize) : base(iteratorSize)
        {
            _dataTable = dataSource;
        }

        public override CollectionIterator Instantiate()
        {
            return new DerivedCollectionIterator(this);
        }

        public object this[int index]
        {
            get
            {
                // Index counts pages, not rows: with size 10, index 2 starts at row 20 and takes
                // rows 20 to 29.
                var currentPosition = index * IteratorSize;
                if (currentPosition < Count)
                {
                    return _dataTable.AsEnumerable().Select(r => r).Skip(currentPosition).Take(IteratorSize).CopyToDataTable();
                }
                return null;
            }
        }

        public int Count
        {
            get { return _dataTable.Rows.Count; }
        }

        public DerivedCollectionType CollectionType
        {
            get { return DerivedCollectionType.DataTable; }
        }
    }
}
