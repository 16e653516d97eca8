/*
 * Holds one table's number, seat capacity and state as plain read-write values.
 */
namespace EVVETIA.Win.Classes
{
    class TableClass
    {
        short _capacity;
        /// <summary>
        /// The constructor always overwrites these empty-string defaults, so a null argument leaves
        /// a null value.
        /// </summary>
        string _tableNo = "";
        string _state = "";

        public TableClass(string tableNo, short capacity, string state)
        {
            _tableNo = tableNo;
            _capacity = capacity;
            _state = state;
        }

        public string TableNo
        {
            get { return _tableNo; }
            set { _tableNo = value; }
        }

        public short Capacity
        {
            get { return _capacity; }
            set { _capacity = value; }
        }

        public string State
        {
            get { return _state; }
            set { _state = value; }
        }
    }
}
